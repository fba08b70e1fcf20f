/*
 * Wraps one system-store certificate, keyed by its full subject, as a drop-down entry. Validity is
 * a lookup of that subject in SystemCertificateStore, and the displayed Text is cut to what
 * follows "CN=". Certificates and PrivateKey are filled lazily together: the store certificate is
 * exported to PFX with defaultExportPassword and parsed back into a chain and key.
 */
using System;
using System.Windows.Forms;
using KNotifier;
using Elegant.Ui;
using System.Security.Cryptography.X509Certificates;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;
using Org.BouncyCastle.Crypto;

namespace brilaLio
{
    public class CertificateDropDownItem : SellanexDropDownItem
    {
        public override string Text
        {
            // For example, the subject "O=Example, CN=Sample User" gives "Sample User";
            // CertificateName keeps the full subject.
            get
            {
                string sigStr = "CN=";
                int index = base.Text.IndexOf(sigStr);
                return base.Text.Substring(index + sigStr.Length);
            }
        }

        public string CertificateName
        {
            get
            {
                return base.Text;
            }
        }

        public override bool IsValid
        {
            get
            {
                return SystemCertificateStore.Contains(base.Text);
            }
        }

        public AsymmetricKeyParameter PrivateKey
        {
            get
            {
                // Loaded on first use; the key stays null if the certificate is invalid or parsing
                // throws before the key is read, and each later access tries again.
                if (privateKey == null)
                {
                    GetCertificates();
                }

                return privateKey;

            }
        }

        public X509Certificate[] Certificates
        {
            get
            {
                if (this.certificates == null)
                {
                    GetCertificates();
                }

                return this.certificates;
            }
        }

        private X509Certificate[] certificates;
        private AsymmetricKeyParameter privateKey;
        public string defaultExportPassword = "Sellanex";

        public CertificateDropDownItem(CertificateDropDown certDropDown, string certName, EventHandler clickHandler)
            : base(certDropDown, String.Empty, clickHandler)
        {
            // Stored through the base setter, so base.Text holds the full subject used for store
            // lookups.
            this.Text = certName;
        }

        private void GetCertificates()
        {
            if (!this.IsValid)
            {
                return;
            }

            X509Certificate2 cert2 = SystemCertificateStore.GetCertificate(this.CertificateName);
            byte[] pfxData = cert2.Export(X509ContentType.Pfx, defaultExportPassword);
            this.certificates = LoadPfxCertificate(pfxData, defaultExportPassword);
        }

        private X509Certificate[] LoadPfxCertificate(byte[] data, string password)
        {
            try
            {
                PfxCertificate pfxFile = new PfxCertificate(data, password);

                this.privateKey = pfxFile.PrivateKey;
                return pfxFile.Chain;
            }
            catch
            {
                return null;
            }
        }
    }
}
