/*
 * Signs a single PDF with the option's certificate, copies its metadata into the output and can
 * show the signature on page one.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace brilaLio
{
    class PdfSigner : SinglePdfManipulator<SignOption>
    {
        protected override void OpenStamper()
        {
            // '\0' keeps the source PDF version, and false writes a full copy instead of
            // appending.
            stamper = PdfStamper.CreateSignature(reader, destFileStream, '\0', null, false);
        }

        protected override void Manipulate()
        {
            stamper.MoreInfo = pageOption.Metadata.Data;
            stamper.XmpMetadata = pageOption.Metadata.GetStreamedMetadata();

            PdfSignatureAppearance sap = stamper.SignatureAppearance;

            sap.SetCrypto(pageOption.Certificate.PrivateKey, pageOption.Certificate.Certificates, null, PdfSignatureAppearance.WincerSigned);

            sap.Reason = pageOption.Reason;
            sap.Contact = pageOption.Contact;
            sap.Location = pageOption.Location;
            sap.CertificationLevel = (int)pageOption.CertifyLevel.Id;

            if (pageOption.VisibleSignature)
            {
                // A 150 by 50 point box whose lower-left corner is 100 points from the page's
                // lower-left corner.
                Rectangle visible = new Rectangle(100, 100, 250, 150);
                sap.SetVisibleSignature(visible, 1, null);
            }
        }
    }
}
