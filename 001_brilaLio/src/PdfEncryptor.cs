using System.Linq;
using iTextSharp.text.pdf;

namespace brilaLio
{
    /// <summary>
    /// pdf page encryption
    /// </summary>
    class PdfEncryptor : SinglePdfManipulator<EncryptOption>
    {
        /// <summary>
        /// true if the security level is password type
        /// </summary>
        protected bool IsPasswordSecurity
        {
            get
            {
                return pageOption.SecurityLevel == SecurityLevelId.PasswordSecurity;
            }
        }

        /// <summary>
        /// open the reader
        /// </summary>
        /// <param name="fileName">the file name</param>
        protected override void ReadPdf(string fileName)
        {
            if (IsPasswordSecurity)
            {
                // The source is opened with the owner password even when it is not yet encrypted.
                reader = new PdfReader
                (
                    fileName,
                    iTextSharp.text.DocWriter.GetIsoBytes(pageOption.OwnerPassword)
                );
            }
            else
            {
                reader = new PdfReader
                (
                    fileName,
                    pageOption.Certificate.Certificates[0],
                    pageOption.Certificate.PrivateKey
                );
            }
        }

        /// <summary>
        /// encrypt the pdf
        /// </summary>
        protected override void Manipulate()
        {
            if (IsPasswordSecurity)
            {
                // In password mode the true flag asks iText for 128-bit encryption, with separate
                // open and owner passwords.
                stamper.SetEncryption(
                    true,
                    pageOption.OpenPassword,
                    pageOption.OwnerPassword,
                    pageOption.Permission.Permissions);
            }
            else
            {
                // In certificate mode every certificate becomes a recipient, each given the same
                // permission value.
                stamper.SetEncryption(
                    pageOption.Certificate.Certificates,
                    Enumerable.Repeat(pageOption.Permission.Permissions, pageOption.Certificate.Certificates.Length).ToArray(),
                    PdfWriter.STANDARD_ENCRYPTION_128);
            }
        }
    }
}
