/*
 * Security settings; EncryptOption adds an open password and permissions.
 */
namespace brilaLio
{
	class SecurityOption
	{
		public SecurityLevelId SecurityLevel;
		public string OwnerPassword;
		public CertificateDropDownItem Certificate;
	}

	class EncryptOption : SecurityOption
	{
		public string OpenPassword;
		public Permission Permission;
	}
}
