using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Net;

namespace brilaLio
{
    /// <summary>
    /// Abstract class that enables to connect and manage items in PDF Cloud services
    /// </summary>
	public abstract class CloudService : IDisposable
    {
        #region properties

        /// <summary>
        /// Get or set the service of cloud storage provider
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Get or set user credential information
        /// </summary>
        public NetworkCredential Credential { get; set; }

        /// <summary>
        /// Get or set the Url of the Cloud service provider
        /// </summary>
        public Uri CloudUrl { get; protected set; }

        /// <summary>
        /// Get or set the Icon representend for the service provider
        /// </summary>
        public virtual Image Icon { get; protected set; }

        /// <summary>
        /// If login or not
        /// </summary>
        protected bool LoggedIn { get; set; }

        /// <summary>
        /// Cloud service supports uploading PDF to specific folder
        /// </summary>
        public bool SupportFolder { get; protected set; }

        /// <summary>
        /// Cloud service supports Create a new folder
        /// </summary>
        public bool SupportNewFolder { get; protected set; }

        /// <summary>
        /// Cloud service supports access control on the managed items
        /// </summary>
        public bool SupportAccessControl { get; set; }

        /// <summary>
        /// Get all directories in the user's account
        /// </summary>
        public virtual object[] Folders { get; protected set; }

        /// <summary>
        /// Get or Set the directory are opening
        /// </summary>
        public object SelectedFolder { get; set; }
        
        /// <summary>
        /// Get or Set the access control level on the account
        /// </summary>
        public AccessControl AccessControlLevel { get; set; }

        /// <summary>
        /// Managed file formats in the account
        /// </summary>
        public List<FileFormat> SupportedFormats { get; protected set; }

        #endregion

        /// <summary>
        /// Abstract Constructor
        /// </summary>
        public CloudService()
        {
            // Subclasses switch on the features they support after this base constructor runs.
            LoggedIn = false;
            SupportFolder = false;
            SupportNewFolder = false;
            SupportAccessControl = false;
        }
        
        /// <summary>
        /// Logins to the cloud account with username &amp; password
        /// </summary>
        protected abstract void Login(NetworkCredential token);

        /// <summary>
        /// Prevent login state and remove the token
        /// </summary>
        public virtual void Logout()
        {
            LoggedIn = false;
            Credential = null;
        }

        /// <summary>
        /// Sends a PDF to the cloud service
        /// </summary>
        /// <param name="fileName">Path of the file</param>
		public virtual void Upload(string fileName)
		{
            // The file is checked before Login runs, so a missing file never triggers a network
            // sign-in.
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                throw new FileAccessFailed(fileName);
            }

            // Authenticate
            this.Login(Credential);
		}

        /// <summary>
        /// Creates a directory in the user's account but not support in all cloud services
        /// </summary>
        /// <param name="folderName">The name of the new folder</param>
        public virtual void MakeNewFolder(string folderName)
		{
		}

        /// <summary>
        /// Free system resource
        /// </summary>
		public virtual void Dispose()
		{

		}

        /// <summary>
        /// Get the service name
        /// </summary>
        /// <returns>Name of the service</returns>
        public override string ToString()
        {
            return Name;
        }

        public void ReloadFolders()
        {
            // Clearing the cached list makes overrides of Folders fetch it again the next time it
            // is read.
            Folders = null;
        }

        public virtual List<object> SearchFolders(string keyword)
        {
            // The base returns null rather than an empty list, so callers must check for null with
            // services that do not search.
            return null;
        }

        public virtual bool ContainsFolder(string folderName, IEnumerable<object> folders)
        {
            return false;
        }

        public virtual bool ContainsFolder(string folderName)
        {
            // When Folders is null, for example after ReloadFolders, the null list is passed on to
            // the overload as is.
            return ContainsFolder(folderName, Folders);
        }

        #region validator
        /// <summary>
        /// By default the user name must pass e-mail address validation; services that log in
        /// differently override this.
        /// </summary>
        public virtual IValidator UsernameValidator
        {
            get
            {
                return new EmailAddressValidator();
            }
        }

        public virtual IValidator PasswordValidator
        {
            get
            {
                return new PasswordValidator();
            }
        } 
        #endregion
    }
}
