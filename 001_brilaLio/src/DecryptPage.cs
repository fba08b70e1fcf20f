/*
 * Supplies the decryption page's settings. Each read of PageOption builds a new SecurityOption
 * carrying the chosen security level plus either the global default certificate or the typed owner
 * password. InitializeActor installs a PdfDecryptor as the actor, and DestinationSuffix hands
 * ".Decrypted" to the base class.
 */
using System.Windows.Forms;
using brilaLio.Properties;

namespace brilaLio
{
    internal class DecryptPage : SecurityPage<SecurityOption>
    {
        protected override SecurityOption PageOption
        {
            get
            {
                var opt = new SecurityOption();
                opt.SecurityLevel = this.SecurityLevel;
                // Only one credential is filled: certificate security leaves OwnerPassword unset,
                // and every other level leaves Certificate unset.
                if (SecurityLevel == SecurityLevelId.CertificateSecurity)
                {
                    opt.Certificate = Global.Certificate.DefaultCertificate;
                }
                else
                {
                    opt.OwnerPassword = OwnerPassword.Text;
                }
                return opt;
            }
        }

        public override string IntroInfo
        {
            get { return Resources.DecryptPageIntroInfo; }
        }

        protected override string DestinationSuffix
        {
            get { return ".Decrypted"; }
        }

        protected override void InitializeActor()
        {
            actor = new PdfDecryptor();
        }
    }
}
