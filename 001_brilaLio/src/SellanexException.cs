/*
 * Application errors that carry a message plus a Cause and a Solution text. The subclasses fill
 * these from resource strings, putting the service or file name in place of a {service} or {file}
 * placeholder, and ToString joins the three into one report.
 */
using System;

namespace brilaLio
{
    public class SellanexException : ApplicationException
    {
        /// <summary>
        /// Defaults that ToString prints when neither a subclass nor a caller sets the value.
        /// </summary>
        private string cause = "Unknown";
        private string solution = "Unknown";

        public SellanexException(string message)
            : base(message)
        {}

        public string Cause
        {
            get { return cause; }
            set { cause = value; }
        }

        public string Solution
        {
            get { return solution; }
            set { solution = value; }
        }

        /// <summary>
        /// Replaces the default output, so no type name or stack trace appears: just three labelled
        /// lines separated by Global.Newline.
        /// </summary>
        public override string ToString()
        {
            string fullMessage = "Error Message: " + Message + Global.Newline;
            fullMessage += "Possible Cause: " + Cause + Global.Newline;
            fullMessage += "Possible Solution: " + Solution;
            return fullMessage;
        }
    }

    public class ConversionFailed : SellanexException
    {
        public ConversionFailed(string source, string destination)
            : base(String.Format(Properties.Resources.ConversionFailed, source, destination))
        {
            Solution = Properties.Resources.ConversionFailedSolution;
        }
    }

    public class InvalidCertificateFile : SellanexException
    {
        public InvalidCertificateFile()
            : base(Properties.Resources.InvalidCertificateFile)
        {
            Cause = Properties.Resources.InvalidCertificateFileCause;
            Solution = Properties.Resources.InvalidCertificateFileSolution;
        }
    }

    public class ServiceLoginFailed : SellanexException
    {
        public ServiceLoginFailed(string serviceName)
            : base(Properties.Resources.LoginFailed.Replace("{service}", serviceName))
        {
            Cause = Properties.Resources.LoginFailedCause.Replace("{service}", serviceName);
            Solution = Properties.Resources.LoginFailedSolution.Replace("{service}", serviceName);
        }
    }

    public class UploadFailed : SellanexException
    {
        public UploadFailed(string serviceName)
            : base(Properties.Resources.UploadFailed.Replace("{service}", serviceName))
        {
            Cause = Properties.Resources.UploadFailedCause.Replace("{service}", serviceName);
            Solution = Properties.Resources.UploadFailedSolution.Replace("{service}", serviceName);
        }
    }

    public class FileAccessFailed : SellanexException
    {
        /// <summary>
        /// Same substitution as the service errors but with the {file} placeholder;
        /// UnableToReadImageFile and UnableToGrabText follow the same pattern.
        /// </summary>
        public FileAccessFailed(string fileName)
            : base(Properties.Resources.FileAccessFailed.Replace("{file}", fileName))
        {
            Cause = Properties.Resources.FileAccessFailedCause.Replace("{file}", fileName);
            Solution = Properties.Resources.FileAccessFailedSolution.Replace("{file}", fileName);
        }
    }

    public class UnableToReadImageFile : SellanexException
    {
        public UnableToReadImageFile(string fileName)
            : base(Properties.Resources.UnableToReadImageFile.Replace("{file}", fileName))
        {
            Cause = Properties.Resources.UnableToReadImageFileCause.Replace("{file}", fileName);
            Solution = Properties.Resources.UnableToReadImageFileSolution.Replace("{file}", fileName);
        }
    }

    public class ActionCancelled : SellanexException
    {
        public ActionCancelled()
            : base(Properties.Resources.ActionCancelled)
        {
            Cause = Properties.Resources.ActionCancelledCause;
        }
    }

    public class UnableToGrabText : SellanexException
    {
        public UnableToGrabText(string fileName)
            : base(Properties.Resources.UnableToGrabText.Replace("{file}", fileName))
        {
            Cause = Properties.Resources.UnableToGrabTextCause.Replace("{file}", fileName);
            Solution = Properties.Resources.UnableToGrabTextSolution.Replace("{file}", fileName);
        }
    }
}
