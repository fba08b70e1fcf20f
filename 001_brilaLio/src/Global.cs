/*
 * Holds application-wide constants, such as file extensions, layout margins and product strings,
 * plus values looked up in the registry on demand. The main form registers itself through
 * MainWindow. The grid, ribbon menu, recent files, current page and notifications are all reached
 * through it, and they return null or do nothing until it is set. The purchase address and the
 * installation folder are cached in static fields after a lookup finds them. The certificate
 * drop-down is built on first access and then reused.
 */
using System.Windows.Forms;
using System.IO;
using System.Drawing;

using System.Xml.XPath;
using System.Xml.Xsl;
using System;
using Microsoft.Win32;

using Elegant.Ui;

namespace brilaLio
{
	public static class Global
	{
		#region Public Properties

		public static Version CurrentLocalVersion = new Version("1.1.2");

		public const string PDFCreatorDownloadUrl = "http://nchc.dl.sourceforge.net/project/pdfcreator/PDFCreator/PDFCreator%200.9.9/PDFCreator-0_9_9_setup.exe";
		public const string GhostScriptLiteDownloadUrl = "http://nchc.dl.sourceforge.net/project/ghostscriptlite/GhostScriptLite8.70.msi";

		public const string CompanyName = "Cyrovo";

		public static readonly int OperationTimeOut = 600000;

		public static readonly string PdfCreatorName = "PDFCreator";
		public static readonly string PdfCreatorDriverName = "PDFCreator";

		public static readonly string NoPdfCreator = "No PDF Creator";

		// Custom paper size form name
		public static readonly string CustomFormName = "Custom Paper Size";

		// Common Extensions
		public static readonly string PdfExt = ".pdf";
		public static readonly string TiffExt = ".tif";
		public static readonly string BmpExt = ".bmp";
		public static readonly string JpegExt = ".jpg";
		public static readonly string XmlExt = ".xml";
		public static readonly string TxtExt = ".txt";

		public static readonly float BookmarkSpecificOffset = 10; // For finding a destination using bk.Action.GetValue(PdfName.D) as PdfArray;
		public static readonly float TextLinkSpecificOffset = 3; // Destination offset for direct text link [PdfAnnotationAltering.ConfigureAnnotationLinks(PdfReader, AnnotationAddingOption)]

		public const int ActionClipPanelCaptionSize = 25;
		/// <summary>
		/// This is computed once, when the class is first used: on a primary screen 1920 pixels
		/// wide the minimum size is 1720 by 600.
		/// </summary>
		public static Size MinimumSizeOfMainForm = new Size(Screen.PrimaryScreen.Bounds.Width - 200, 600);

		public const int MarginOfControls = 5;
		public const int MainFormHorizontalMargin = 100;
		public const int SubFormHorizontalMargin = 100;
		public const int ResolutionHorizontalMargin = 20;
		public const int ResolutionVerticalMargin = 50;
		#endregion

		#region Public Fields

		public static object NullObject = System.Reflection.Missing.Value;
		public static object TrueValue = true;
		public static object FalseValue = false;
		
		public static readonly string Newline = "\r\n";
		public static readonly int RetryInterval = 1; // in seconds
		public static readonly int RestTime = 2;
		// For giving some time to the files to be created and stay in disk
		public static readonly int TimeToWaitForChangesToTakeEffects = 1;
		#endregion
		private const string DefaultBuyNowUrl = "http://www.docsuite.example/Download.htm";
		private const string purchaseRegistryPath = @"Software\Digital River\SoftwarePassport\Cyrovo\brilaLio Express\0\";
		private const string purchaseRegistryValueName = "BuyURL";

		private static string purchaseUrl = DefaultBuyNowUrl;

		/// <summary>
		/// Returns the cached address when there is one. Otherwise it reads the BuyURL value from
		/// the machine-wide key, then from the per-user key, and falls back to the default address,
		/// caching whichever value it finds.
		/// </summary>
		public static string PurchaseUrl
		{
			get
			{
				if(!string.IsNullOrEmpty(purchaseUrl))
					return purchaseUrl;

				RegistryKey local = Registry.LocalMachine;
				
				try 
				{
					local = local.OpenSubKey(purchaseRegistryPath, false);

					// A key without the value makes GetValue return null and ToString throw. The
					// empty catch swallows that, so the per-user key is tried next.
					if(local != null)
						purchaseUrl = local.GetValue(purchaseRegistryValueName, null).ToString();
				}
				catch
				{
				}

				local = Registry.CurrentUser;

				if(string.IsNullOrEmpty(purchaseUrl))
				{
					try
					{
						local = local.OpenSubKey(purchaseRegistryPath, false);

						if(local != null)
							purchaseUrl = local.GetValue(purchaseRegistryValueName, null).ToString();
					}
					catch
					{
					}
				}

				if(string.IsNullOrEmpty(purchaseUrl))
					purchaseUrl = DefaultBuyNowUrl;

				return purchaseUrl;
			}
		}
		public static readonly string ProcessName = "brilaLio";
		public const string ShortProductName = "brilaLio";
		public const string ProductName = "brilaLio Express";
		public static string Sellanex = "Sellanex";

		#region Constructors and Destructors

		/// <summary>
		/// InitilizeCertificateDropDown builds this on the first read of Certificate, and every
		/// later read gets the same instance.
		/// </summary>
		private static CertificateDropDown certificate = null;
		public static CertificateDropDown Certificate
		{
			get
			{
				if(certificate == null)
					InitilizeCertificateDropDown();

				return certificate;
			}
		}

		private static MainForm mainWindow;
		internal static MainForm MainWindow
		{
			get
			{
				return mainWindow;
			}
			// Null is ignored, so once a main form is set it can be replaced but never cleared.
			set
			{
				if(value != null)
					mainWindow = value;
			}
		}

		/// <summary>
		/// Like Grid, RibbonMenu and RecentFiles, this forwards to the main form and yields null
		/// before one is registered.
		/// </summary>
		internal static SellanexRibbonPage CurrentPage
		{
			get
			{
				if(mainWindow != null)
					return MainWindow.CurrentPage;

				return null;
			}
		}

		private const string AppRegKeyPath = @"Software\Cyrovo\brilaLio";
		private const string AppInstallationPathValueName = "InstallationPath";
		private static string appInstallationPath = string.Empty;

		/// <summary>
		/// The lookup order matches PurchaseUrl: the machine-wide key, then the per-user key, then
		/// a product folder under Helper.ProgramFilesDir.
		/// </summary>
		public static string AppInstallationPath
		{
			get
			{
				if(!string.IsNullOrEmpty(appInstallationPath))
					return appInstallationPath;

				RegistryKey local = Registry.LocalMachine;

				try 
				{
					local = local.OpenSubKey(AppRegKeyPath, false);

					if(local != null)
						appInstallationPath = local.GetValue(AppInstallationPathValueName, null).ToString();
				}
				catch
				{
				}

				local = Registry.CurrentUser;

				if(string.IsNullOrEmpty(appInstallationPath))
				{
					try
					{
						local = local.OpenSubKey(AppRegKeyPath, false);

						if(local != null)
							appInstallationPath = local.GetValue(AppInstallationPathValueName, null).ToString();
					}
					catch
					{
					}
				}

				if(string.IsNullOrEmpty(appInstallationPath))
					appInstallationPath = Helper.ProgramFilesDir + @"Cyrovo\brilaLio Express\";

				// The path is checked before it is kept, and the call throws if the folder does not
				// exist; the next call then looks it up again. Only a path that exists is ever
				// returned.
				if(!Directory.Exists(appInstallationPath))
				{
					appInstallationPath = string.Empty;
					throw new SellanexException("brilaLio Express is not installed properly!");
				}


				// The value is kept regularized, as it is returned.
				return appInstallationPath = Helper.RegularizeDirectory(appInstallationPath);
			}
		}

		internal static SellanexGrid Grid
		{
			get
			{
				if(mainWindow != null)
					return MainWindow.DataGrid;

				return null;
			}
		}

		public static ApplicationMenu RibbonMenu
		{
			get
			{
				if(mainWindow != null)
					return mainWindow.RibbonMenu;

				return null;
			}
		}

		internal static Recent RecentFiles
		{
			get
			{
				if(mainWindow != null)
					return mainWindow.RecentFiles;

				return null;
			}
		}

		/// <summary>
		/// This does nothing before a main form is registered, so code that may run without a
		/// window can call it.
		/// </summary>
		public static void ShowNotification(string text)
		{
			if(mainWindow == null)
				return;

			mainWindow.ShowNotification(text);
		}

		/// <summary>
		/// Throws ActionCancelled when MainForm.ActionCancelled is set. Callers poll it between
		/// steps, so a long job stops at the next check rather than at once.
		/// </summary>
		public static void CheckUserCancellation()
		{
			if(MainForm.ActionCancelled)
				throw new ActionCancelled();
		}

		#endregion

		/// <summary>
		/// Sets the large image, screen tip and minimum informativeness level on a new drop-down.
		/// The null check keeps a second call from replacing an instance that already exists.
		/// </summary>
		private static void InitilizeCertificateDropDown()
		{
			if(certificate == null)
			{
				certificate = new CertificateDropDown();

				// Common Initializations
				certificate.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
				certificate.LargeImages.Images.Add(new ControlImage("Normal", global::brilaLio.Properties.Resources.Sign));
				certificate.ScreenTip.Caption = "Certificate";
				certificate.ScreenTip.Image = global::brilaLio.Properties.Resources.Sign;
				certificate.ScreenTip.Text = "Choose a certificate from your windows certificate store";
			}
		}
	}
}
