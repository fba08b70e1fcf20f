using System;
using System.Net;
using System.Xml;

namespace brilaLio
{
    /// <summary>
    /// an Update class instance is an instance found by UpdateGetter class
    /// </summary>
    class Update
    {
        /// <summary>
        /// the version string formatted according to System.Version
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// the release notes url
        /// </summary>
        public Uri ReleaseNotesUrl { get; set; }
    }

    /// <summary>
    /// Update retriver class
    /// </summary>
    static class UpdateGetter
    {
        const string updateTag = "update";
        const string productTag = "product";
        const string nameAttr = "name";
        const string versionAttr = "version";
        const string releaseNotesUrlAttr = "releasenotesurl";

        /// <summary>
        /// seek and retrieve update
        /// </summary>
        /// <param name="updateXmlUrl"></param>
        /// <returns></returns>
        public static Update GetUpdate(string updateXmlUrl)
        {
            // An empty or invalid URL returns null without any request.
            if (string.IsNullOrEmpty(updateXmlUrl))
                return null;

            if (!GeneralValidation.IsUrl(updateXmlUrl))
                return null;

            try
            {
                WebClient client = new WebClient();
                string xml = client.DownloadString(updateXmlUrl);

                XmlDocument doc = new XmlDocument();
                // No external resources are resolved while parsing the downloaded XML.
                doc.XmlResolver = null;
                doc.LoadXml(xml);

                // Takes the first product element named 'brilaLio Express' directly under the root
                // update element.
                string xpath = "/" + updateTag + "/" + productTag + "[@" + nameAttr + "='brilaLio Express']";
                XmlElement product = (XmlElement)doc.SelectSingleNode(xpath);

                if (product == null)
                    return null;

                return new Update()
                {
                    Version = new Version(product.GetAttribute(versionAttr)),
                    ReleaseNotesUrl = new Uri(product.GetAttribute(releaseNotesUrlAttr))
                };
            }
            catch
            {
                // Any failure returns null, so callers cannot tell a network error from the
                // absence of an update.
                return null;
            }
        }
    }
}
