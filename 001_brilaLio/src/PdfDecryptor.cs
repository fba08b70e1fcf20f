using iTextSharp.text.pdf;

namespace brilaLio
{
    /// <summary>
    /// pdf page decryption
    /// </summary>
    class PdfDecryptor : SinglePdfManipulator<SecurityOption>
    {
        /// <summary>
        /// the owner password
        /// </summary>
        public string Password
        {
            get
            {
                return pageOption.OwnerPassword;
            }
        }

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
        /// read the file
        /// </summary>
        /// <param name="fileName">the file name</param>
        protected override void ReadPdf(string fileName)
        {
            // Password mode opens with the owner password, or with no password if none was given.
            if (IsPasswordSecurity)
            {
                if (!string.IsNullOrEmpty(Password))
                {
                    reader = new PdfReader
                    (
                        fileName,
                        iTextSharp.text.DocWriter.GetIsoBytes(Password)
                    );
                }
                else
                {
                    reader = new PdfReader(fileName);
                }
            }
            else
            {
                // Certificate mode uses the first certificate and its private key. BouncyCastle 2
                // unwraps the RC2 key that iText's recipients carry only when let be lenient.
                Org.BouncyCastle.Utilities.Properties.SetThreadBoolean(Org.BouncyCastle.Utilities.Properties.CmsAllowLenientRsaPkcs1, true);
                reader = new PdfReader
                (
                    fileName,
                    pageOption.Certificate.Certificates[0],
                    pageOption.Certificate.PrivateKey
                );
            }
        }
    }
}
