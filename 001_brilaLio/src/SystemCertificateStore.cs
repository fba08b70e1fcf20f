/*
 * Reads the current user's personal certificate store once, on first use, and caches a copy.
 * Lookups compare the full Subject string exactly and stop at the first match. The cache is never
 * refreshed.
 */
using System.Security.Cryptography.X509Certificates;

namespace brilaLio
{
	internal class SystemCertificateStore
	{
		static private X509Certificate2Collection systemCerts;
		static public X509Certificate2Collection SystemCertificates
		{
			get
			{
				if(systemCerts == null)
				{
					X509Store store = new X509Store(StoreName.My,StoreLocation.CurrentUser);
					store.Open(OpenFlags.ReadOnly);
					// A copy: Mono's Close empties the collection that Certificates handed out.
					systemCerts = new X509Certificate2Collection(store.Certificates);
					store.Close();
				}
				return systemCerts;
			}
		}
		static public bool Contains(string certName)
		{
			foreach (X509Certificate2 cert in SystemCertificates)
				if(cert.Subject == certName)
					return true;
			return false;
		}
		/// <summary>
		/// Returns the first certificate whose whole Subject equals certName, or null if none does.
		/// </summary>
		static public X509Certificate2 GetCertificate(string certName)
		{
			foreach (X509Certificate2 cert in SystemCertificates)
				if(cert.Subject == certName)
					return cert;
			return null;
		}
	}
}
