// Stand-in for the HgCo.WindowsLive.SkyDrive web client: the "cloud" is a local folder named by the
// BRILALIO_SKYDRIVE_FOLDER environment variable (default: <LocalApplicationData>/SkyDrive). Root
// folders are its subdirectories and uploads are file copies into them. Sign-in only checks that a
// user name and password are given; nothing reaches the network.
using System;
using System.IO;
using System.Linq;

namespace HgCo.WindowsLive.SkyDrive
{
    public class SkyDriveWebClient
    {
        private bool loggedOn;

        public int Timeout { get; set; }

        private static string RootPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("BRILALIO_SKYDRIVE_FOLDER");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SkyDrive");
                return Directory.CreateDirectory(path).FullName;
            }
        }

        public void LogOn(string userName, string password)
        {
            loggedOn = !string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(password);
            if (!loggedOn)
                throw new UnauthorizedAccessException("Sign-in needs a user name and a password.");
        }

        public WebFolderInfo[] ListRootWebFolders()
        {
            EnsureLoggedOn();
            return Directory.GetDirectories(RootPath)
                .OrderBy(path => path, StringComparer.OrdinalIgnoreCase)
                .Select(path => new WebFolderInfo(path))
                .ToArray();
        }

        public void CreateRootWebFolder(string folderName, WebFolderItemShareType shareType)
        {
            EnsureLoggedOn();
            Directory.CreateDirectory(Path.Combine(RootPath, folderName));
        }

        public void ChangeRootWebFolderContentType(WebFolderInfo folder, WebFolderContentType contentType)
        {
            EnsureLoggedOn();
            folder.ContentType = contentType;
        }

        public void UploadWebFile(string fileName, WebFolderInfo folder)
        {
            EnsureLoggedOn();
            File.Copy(fileName, Path.Combine(folder.Path, Path.GetFileName(fileName)), true);
        }

        private void EnsureLoggedOn()
        {
            if (!loggedOn)
                throw new InvalidOperationException("Not signed in to SkyDrive.");
        }
    }

    public class WebFolderInfo
    {
        internal WebFolderInfo(string path)
        {
            Path = path;
            Name = System.IO.Path.GetFileName(path);
        }

        internal string Path { get; }

        public string Name { get; }

        public WebFolderContentType ContentType { get; internal set; }
    }

    public enum WebFolderItemShareType
    {
        Shared
    }

    public enum WebFolderContentType
    {
        Document
    }
}
