/*
 * Loads a password-protected PKCS#12 store with BouncyCastle, from a file or from bytes. It picks
 * the first alias that holds a private key and keeps that key and its certificate chain for the
 * read-only properties. Each constructor sets the password before ProcessCert runs, since the load
 * reads it.
 */
using System.IO;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Crypto;

namespace brilaLio
{
	// http://itextpdf.com/examples/iia.php?id=286
	internal class PfxCertificate
	{
		private AsymmetricKeyParameter privateKey;

		private X509Certificate[] chain;

		private Stream input;

		private string password = "";

		public X509Certificate[] Chain
		{
			get
			{
				return chain;
			}
		}

		public AsymmetricKeyParameter PrivateKey
		{
			get
			{
				return privateKey;
			}
		}
		private void ProcessCert()
		{
			string alias = null;
			Pkcs12Store pk12 = new Pkcs12StoreBuilder().Build();
			pk12.Load(input, password.ToCharArray());
			// If no alias holds a key, alias is left as the last alias in the store.
			foreach(object obj in pk12.Aliases)
			{
				alias = (string)obj;
				if(pk12.IsKeyEntry(alias))
				{
					break;
				}
			}
			privateKey = pk12.GetKey(alias).Key;
			X509CertificateEntry[] ce = pk12.GetCertificateChain(alias);
			// The chain is turned into plain certificates, in the order the store gives them.
			chain = new X509Certificate[ce.Length];
			for(int k=0; k<ce.Length; ++k)
			{
				chain[k] = ce[k].Certificate;
			}
		}
		/// <summary>
		/// The file stream is opened and read here and closed after loading.
		/// </summary>
		public PfxCertificate(string path,string password)
		{
			input = new FileStream(path,FileMode.Open,FileAccess.Read);
			this.password = password;
			// The file stream is disposed once loading ends, even if loading throws.
			using(input)
				ProcessCert();
		}

		public PfxCertificate(byte[] data,string password)
		{
			input = new MemoryStream(data);
			this.password = password;
			ProcessCert();
		}
	}
}
