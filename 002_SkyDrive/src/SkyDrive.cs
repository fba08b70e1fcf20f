using System;
using System.Net;
using HgCo.WindowsLive.SkyDrive;

namespace SkyDrive
{
    public class SkyDrive : brilaLio.CloudService
    {
        private const string defaultFolderName = "Documents";
        private SkyDriveWebClient wcSkyDrive = new SkyDriveWebClient();
        private const string url = "http://skydrive.live.com";

        protected WebFolderInfo[] sdRootFolders;

        public override object[] Folders
        {
            get
            {
                // The root listing is fetched once and cached in the base class; signing in first
                // is required because the listing needs an active session.
                if (base.Folders == null)
                {
                    Login(Credential);
                    sdRootFolders = wcSkyDrive.ListRootWebFolders();
                    base.Folders = sdRootFolders;
                }
                return base.Folders;
            }
        }

        public SkyDrive()
        {
            SupportFolder = true;
            SupportNewFolder = true;
            CloudUrl = new Uri(url);
            // A timeout of -1 means requests never time out, which lets large uploads finish.
            wcSkyDrive.Timeout = -1;
            Name = "Windows Live Skydrive";
            LoggedIn = false;
            SupportedFormats = new System.Collections.Generic.List<brilaLio.FileFormat>();
            SupportedFormats.Add(brilaLio.FileFormat.AllFiles);
        }

        protected override void Login(NetworkCredential token)
        {
            // Signing in happens only once per instance; after a failure LoggedIn stays false so
            // the next call tries again.
            if (LoggedIn == false)
            {
                try
                {
                    wcSkyDrive.LogOn(token.UserName, token.Password);
                    LoggedIn = true;
                }
                catch
                {
                    LoggedIn = false;
                    throw new brilaLio.ServiceLoginFailed(Name);
                }
            }
        }

        public override void Upload(string fileName)
        {
            base.Upload(fileName);
            // Upload the file into the selected folder.
            WebFolderInfo sdfolder = (WebFolderInfo)SelectedFolder;
            // With no folder chosen, the first root folder is used; if none exist, a default one
            // is created and the root is listed again.
            if (sdfolder == null)
            {
                // Get the folder collection exists in the WLSD root folder.
                WebFolderInfo[] sdfolders = (WebFolderInfo[])Folders;
                if ((sdfolders != null) && (sdfolders.Length > 0))
                {
                    sdfolder = sdfolders[0];
                }
                else
                {
                    // Otherwise, create a new root folder to store this file.
                    wcSkyDrive.CreateRootWebFolder(defaultFolderName, WebFolderItemShareType.Shared);
                    // Get the new root folder and upload file to it; the listing is kept as the
                    // cached one, so the next upload finds the folder.
                    base.Folders = sdRootFolders = sdfolders = wcSkyDrive.ListRootWebFolders();
                    // Creating the folder does not return it, so the fresh listing is the only way
                    // to get it; an empty listing means creation failed and no upload is
                    // attempted.
                    if (sdfolders == null || sdfolders.Length == 0)
                    {
                        throw new brilaLio.UploadFailed(Name);
                    }
                    sdfolder = sdfolders[0];
                }
            }
            // If the folder content type is not a "document", change it.
            if (sdfolder.ContentType != WebFolderContentType.Document)
            {
                wcSkyDrive.ChangeRootWebFolderContentType(sdfolder, WebFolderContentType.Document);
            }

            // Upload file into the folder.
            wcSkyDrive.UploadWebFile(fileName, sdfolder);
        }

        public override void MakeNewFolder(string folderName)
        {
            // Errors are swallowed, so a failed or duplicate creation is silent to the caller.
            try
            {
                wcSkyDrive.CreateRootWebFolder(folderName, WebFolderItemShareType.Shared);
            }
            catch { }
        }

        private void GetRootFolders()
        {
            if (sdRootFolders == null)
            {
                Login(Credential);
                sdRootFolders = wcSkyDrive.ListRootWebFolders();
            }
        }

        /// <summary>
        /// Search folders by keyword in service account
        /// </summary>
        /// <param name="keyword">the keyword to search</param>
        public override System.Collections.Generic.List<object> SearchFolders(string keyword)
        {
            System.Collections.Generic.List<object> folders = new System.Collections.Generic.List<object>();
            if (string.IsNullOrEmpty(keyword))
            {
                folders.AddRange(Folders);
                return folders;
            }
            // This fills sdRootFolders separately from Folders, signing in first, so a keyword
            // search works even if Folders was never read.
            GetRootFolders();
            foreach (WebFolderInfo directory in sdRootFolders)
            {
                // Both sides are lowercased, so "docs" matches "My Documents".
                if (directory.Name.ToLower().Contains(keyword.ToLower()))
                {
                    folders.Add(directory);
                }
            }
            return folders;
        }

        /// <summary>
        /// if the folder list contains folder with name folderName
        /// </summary>
        /// <param name="folderName">name of folder</param>
        /// <param name="folders">folder list to search</param>
        public override bool ContainsFolder(string folderName, System.Collections.Generic.IEnumerable<object> folders)
        {
            // Every item in folders must be a WebFolderInfo, or the loop throws an invalid cast.
            foreach (WebFolderInfo fld in folders)
            {
                if (folderName.Equals(fld.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public override System.Drawing.Image Icon
        {
            get
            {
                if (base.Icon == null)
                {
                    base.Icon = Resources.SkyDrive;
                }
                return base.Icon;
            }
        }
    }
}
