/*
 * Ribbon page that collects a cloud service choice and login credentials for the Uploader actor.
 * During background loading it scans the Services folder under the installation path for DLLs and
 * creates an instance of each CloudService subclass it finds. NewUpObjects fills the gallery only
 * when HasServices is already true, so loading must finish first. Changing the selected service
 * swaps the credential validators, enables or disables the folder and access controls, and updates
 * the cloud icon. The service name and the encrypted username and password can be saved to and
 * restored from an action clip XML element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;
using System.Xml;
using System.Reflection;
using Elegant.Ui;

using Utilities.Crypto;

namespace brilaLio
{
    class UploadPage : SimplePage<UploaderOption>
    {
        private RibbonGroup ServiceGroup;
        private ServiceGallery serviceGallery;

        private TextBoxWithValidator Username;
        private TextBoxWithValidator Password;
        private Elegant.Ui.Button SelectFolder;
        private Elegant.Ui.Button GoToCloudService;
        private AccessControlDropDown accessControlDropDown;
        private CloudServiceFolderSelector folderSelector;

        private List<CloudService> services;

        private SymmetricCryptography<RijndaelManaged> stringCryptor;
        private string servicesDirectory = string.Empty;

        /// <summary>
        /// Built on first use and cached for later calls.
        /// </summary>
        private string ServicesDirectory
        {
            get
            {
                if (string.IsNullOrEmpty(servicesDirectory))
                {
                    servicesDirectory = Path.Combine(Global.AppInstallationPath, "Services");
                }
                return servicesDirectory;
            }
        }

        protected override bool NeedBackgroundLoading { get { return true; } }
        protected bool HasServices { get; set; }
        /// <summary>
        /// The first format the selected service supports, or the base format when no services are
        /// loaded.
        /// </summary>
        public override FileFormat SourceFormat
        {
            get
            {
                if (SourceFormats != null)
                {
                    return SourceFormats[0];
                }
                return base.SourceFormat;
            }
        }

        public override FileFormat[] SourceFormats
        {
            get
            {
                if (HasServices)
                {
                    return SelectedService.SupportedFormats.ToArray();
                }
                else
                {
                    return null;
                }
                
            }
        }

        protected CloudService SelectedService
        {
            get
            {
                return serviceGallery.SelectedService;
            }
        }

        /// <summary>
        /// A new option object is built on every read from the current selection and text boxes, so
        /// it always reflects the latest input.
        /// </summary>
        protected override UploaderOption PageOption
        {
            get
            {
                return new UploaderOption(SelectedService,Username.Text,Password.Text);
            }
        }

        public override bool ReadyToAct
        {
            get
            {
                // Acting also needs at least one loaded service and both credential boxes to pass
                // their validators.
                return base.ReadyToAct && HasServices && Username.IsValidated && Password.IsValidated;
            }
        }
        public override string ActionName
        {
            get
            {
                // Spaces are stripped from the service name; with a base name X and a service
                // called Team Files, the result is XToTeamFiles.
                return base.ActionName + "To" + serviceGallery.SelectedService.Name.Replace(" ", string.Empty);
            }
        }

        public override string IntroInfo
        {
            get
            {
                return Properties.Resources.UploadPageIntroInfo;
            }
        }

        private System.Drawing.Image defaultCloudIcon = Properties.Resources.Cloudy;

        private byte[] iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private byte[] key = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        public UploadPage()
        {
        }

        protected override void NewUpObjects()
        {
            base.NewUpObjects();
            // Created here so that exporting and importing an action clip can encrypt and decrypt
            // the credentials.
            stringCryptor = new SymmetricCryptography<RijndaelManaged>(key, iv);
            ServiceGroup = new RibbonGroup();

            serviceGallery = new ServiceGallery();
            Username = new TextBoxWithValidator();
            Password = new TextBoxWithValidator();
            SelectFolder = new Elegant.Ui.Button();
            accessControlDropDown = new AccessControlDropDown();
            GoToCloudService = new Elegant.Ui.Button();

            // The gallery can only be filled once background loading has set HasServices and the
            // services list.
            if (HasServices)
            {
                FillServiceGallery();
            }
        }

        /// <summary>
        /// Lays out the service group: gallery, username box, password box, folder button, access
        /// drop-down and go-to-service button. The gallery is named Service and the boxes Username
        /// and Password, and these names become the XML attribute names in the action clip methods.
        /// Both boxes use the same label width template and a 138-pixel editor.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            ((System.ComponentModel.ISupportInitialize)(this.ServiceGroup)).BeginInit();
            this.ServiceGroup.SuspendLayout();
            this.SuspendLayout();
            //
            // ServiceGroup
            //
            this.Controls.Add(this.ServiceGroup);
            //
            // serviceGallery
            //
            this.serviceGallery.Location = new System.Drawing.Point(4, 5);
            this.serviceGallery.Name = "Service";
            this.serviceGallery.PopupMaximumItemsInRowCount = 2;
            this.serviceGallery.Size = new System.Drawing.Size(19, 66);
            this.serviceGallery.TabIndex = 0;
            //
            // ServiceGroup
            //
            this.ServiceGroup.Controls.Add(this.serviceGallery);
            this.ServiceGroup.Controls.Add(this.Username);
            this.ServiceGroup.Controls.Add(this.Password);
            this.ServiceGroup.Controls.Add(this.SelectFolder);
            this.ServiceGroup.Controls.Add(this.accessControlDropDown);
            this.ServiceGroup.Controls.Add(this.GoToCloudService);
            this.ServiceGroup.DialogLauncherButtonVisible = false;
            this.ServiceGroup.Id = "2fc46926-af4e-4e56-bb50-69c5d76fdd38";
            this.ServiceGroup.Location = new System.Drawing.Point(4, 3);
            this.ServiceGroup.Name = "ServiceGroup";
            this.ServiceGroup.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.Service16)});
            this.ServiceGroup.Size = new System.Drawing.Size(213, 94);
            this.ServiceGroup.TabIndex = 0;
            this.ServiceGroup.Text = "Service";
            //
            // Username
            //
            this.Username.BannerText = "Username";
            this.Username.Id = "d9a44522-7cf5-4f03-b6f2-5dbc3f178461";
            this.Username.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Username.InformativenessMaximumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
            this.Username.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
            this.Username.LabelAreaWidthTemplate = "Username ";
            this.Username.LabelText = "Username";
            this.Username.Location = new System.Drawing.Point(4, 26);
            this.Username.Name = "Username";
            this.Username.Size = new System.Drawing.Size(200, 24);
            this.Username.TabIndex = 2;
            this.Username.TextEditorWidth = 138;
            this.ServiceGroup.SetVerticallyDistributed(this.Username, true);
            //
            // Password
            //
            this.Password.BannerText = "Password";
            this.ServiceGroup.SetFlowBreak(this.Password, true);
            this.Password.Id = "461a6435-6b8d-41a6-9930-57aace3faa2a";
            this.Password.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.Password.InformativenessMaximumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
            this.Password.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
            this.Password.LabelAreaWidthTemplate = "Username ";
            this.Password.LabelText = "Password ";
            this.Password.Location = new System.Drawing.Point(4, 50);
            this.Password.Name = "Password";
            this.Password.PasswordChar = '●';
            this.Password.Size = new System.Drawing.Size(200, 24);
            this.Password.TabIndex = 3;
            this.Password.TextEditorWidth = 138;
            this.Password.UseSystemPasswordChar = true;
            this.ServiceGroup.SetVerticallyDistributed(this.Password, true);
            //
            // SelectFolder
            //
            this.SelectFolder.Click += new System.EventHandler(this.SelectFolder_Click);
            this.SelectFolder.Id = "c411340b-3625-449a-8bce-54b802496ee3";
            this.SelectFolder.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            this.SelectFolder.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            this.SelectFolder.Location = new System.Drawing.Point(145, 2);
            this.SelectFolder.Name = "SelectFolder";
            this.SelectFolder.Size = new System.Drawing.Size(146, 24);
            this.SelectFolder.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.SelectServiceFolder)});
            this.SelectFolder.ScreenTip.Caption = "Select Folder";
            this.SelectFolder.ScreenTip.Image = global::brilaLio.Properties.Resources.SelectServiceFolder;
            this.SelectFolder.ScreenTip.Text = "Selete the folder to upload your documents to";
            this.SelectFolder.TabIndex = 4;
            this.SelectFolder.Text = "Select Folder";

            this.GoToCloudService.Click += new System.EventHandler(this.GoToCloudService_Click);
            this.GoToCloudService.Id = "f4e4fa1a-d7d7-44ff-9ac9-7a23f42ddfcf";
            this.GoToCloudService.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            this.GoToCloudService.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            this.GoToCloudService.Location = new System.Drawing.Point(145, 2);
            this.GoToCloudService.Name = "GoToCloudService";
            this.GoToCloudService.ScreenTip.Caption = "Goto Service";
            this.GoToCloudService.ScreenTip.Image = global::brilaLio.Properties.Resources.Cloudy;
            this.GoToCloudService.ScreenTip.Text = "Goto the service you choose";
            this.GoToCloudService.Size = new System.Drawing.Size(146, 24);
            this.GoToCloudService.TabIndex = 4;
            this.GoToCloudService.Text = "Go Cloudy";
            
            //
            // UploadPage
            //
            ((System.ComponentModel.ISupportInitialize)(this.ServiceGroup)).EndInit();
            this.ServiceGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void InitializeActor()
        {
 	        // The page's actor is an Uploader.
 	        actor=new Uploader();
        }

        /// <summary>
        /// Writes three attributes named after the controls: the service name in plain text, and
        /// the username and password encrypted. Nothing is written when no services are loaded.
        /// </summary>
        public override void ExportActionClip(XmlElement actionClipNode)
        {
            if (!HasServices)
            {
                return;
            }
            SellanexRibbonPage.SetXmlElementAttribute(actionClipNode, serviceGallery.Name, serviceGallery.SelectedService.Name);
            SellanexRibbonPage.SetXmlElementAttribute(actionClipNode, Username.Name,stringCryptor.Encrypt(Username.Text));
            SellanexRibbonPage.SetXmlElementAttribute(actionClipNode, Password.Name, stringCryptor.Encrypt(Password.Text));
        }

        public override void ImportActionClip(XmlElement actionClipNode)
        {
            if (!HasServices)
            {
                return;
            }
            // Selects the first gallery item whose service name matches exactly; if none matches
            // or the attribute is empty, the current selection stays.
            string serviceName = actionClipNode.GetAttribute(serviceGallery.Name);
            if (!string.IsNullOrEmpty(serviceName))
            {
                foreach (GalleryItem item in serviceGallery.Items)
                {
                    CloudService service = (CloudService)item.Data;
                    if (service.Name == serviceName)
                    {
                        serviceGallery.SelectedService = service;
                        break;
                    }
                }
            }

            string username = actionClipNode.GetAttribute(Username.Name);
            if (username != null)
            {
                Username.Text=stringCryptor.Decrypt(username);
            }
            
            string password = actionClipNode.GetAttribute(Password.Name);
            if (password != null)
            {
                Password.Text=stringCryptor.Decrypt(password);
            }
        }

        protected void UpdateFolderRelatedControls()
        {
            // Folder selection needs both credentials validated and a service that supports
            // folders; access control depends only on the service.
            SelectFolder.Enabled = Username.IsValidated && Password.IsValidated && SelectedService != null && SelectedService.SupportFolder;
            accessControlDropDown.Enabled = SelectedService != null && SelectedService.SupportAccessControl;
        }

        protected override void InstallEventHandlers()
        {
            base.InstallEventHandlers();
            Username.TextChanged += defaultHandler;
            Password.TextChanged += defaultHandler;
            // The chosen access level is stored directly on the selected service object.
            accessControlDropDown.SelectedAccessControlChanged += (sender, e) =>
            {
                SelectedService.AccessControlLevel = accessControlDropDown.SelectedAccessControl;
            };
        }

        private void UpdateValidators()
        {
            // Each service supplies its own username and password rules, so these are swapped
            // whenever the selection changes.
            Username.Validator = SelectedService.UsernameValidator;
            Password.Validator = SelectedService.PasswordValidator;
        }

        private void SelectFolder_Click(object sender, EventArgs e)
        {
            // The selector is created once, with the service selected at that moment, and added to
            // the main window once, placed under the folder button at the grid's top.
            if (folderSelector==null)
            {
                folderSelector = new CloudServiceFolderSelector(SelectedService);
            }
            if (!Global.MainWindow.Contains(folderSelector))
            {
                Global.MainWindow.Controls.Add(folderSelector);
                folderSelector.Location = new Point(ServiceGroup.Left + SelectFolder.Left, Global.Grid.Top);
            }
            // On every click it is pointed at the current service and given credentials from a
            // fresh PageOption, so edits made since the last click take effect.
            folderSelector.Service = SelectedService;
            folderSelector.Service.Credential=PageOption.Crendential;
            folderSelector.Show();
            folderSelector.BringToFront();
        }

        private void UpdateCloudIcon()
        {
            // Falls back to the default cloud icon when no service is selected or the service has
            // no icon; the button is disabled without a service.
            if (SelectedService!=null&&SelectedService.Icon != null)
            {
                GoToCloudService.LargeImages.SetImage(ControlState.Normal, SelectedService.Icon);
            }
            else
            {
                GoToCloudService.LargeImages.SetImage(ControlState.Normal, defaultCloudIcon);
            }
            GoToCloudService.Enabled = SelectedService != null;
        }

        private void GoToCloudService_Click(object sender, EventArgs e)
        {
            Helper.OpenUrl(SelectedService.CloudUrl);
        }


        public override void UpdatePage()
        {
            base.UpdatePage();

            UpdateFolderRelatedControls();
            UpdateCloudIcon();
        }



        private void UpdateCredentialsTextBox()
        {
            bool shouldBeEnabled = SelectedService != null;
            Username.Enabled = shouldBeEnabled;
            Password.Enabled = shouldBeEnabled;
        }

        /// <summary>
        /// The selection handler is attached before the first service is selected, and the updates
        /// are also called directly afterwards. This keeps the controls matching services[0]
        /// whether or not that assignment raises the event. The handler also refreshes the grid
        /// column, since SourceFormats follows the selected service.
        /// </summary>
        private void FillServiceGallery()
        {
            serviceGallery.AddServices(services);
            serviceGallery.SelectedItemChanged += (sender, e) =>
            {
                UpdateValidators();
                UpdateFolderRelatedControls();
                UpdateCloudIcon();
                Global.Grid.UpdateColumn(Global.Grid.Source);
            };
            serviceGallery.SelectedService = services[0];
            UpdateValidators();
            UpdateFolderRelatedControls();
            UpdateCredentialsTextBox();
        }

        protected override void DoBackgroundLoading()
        {
            base.DoBackgroundLoading();
            // Reset first so that a missing folder or an empty scan leaves the page without
            // services; services stays null if the folder does not exist.
            HasServices = false;
            if (System.IO.Directory.Exists(ServicesDirectory))
            {
                services = new List<CloudService>();
                // Only DLLs directly in the folder are scanned, not subfolders.
                string[] dllFiles = Directory.GetFiles(ServicesDirectory, "*.dll", SearchOption.TopDirectoryOnly);
                foreach (string dllFileName in dllFiles)
                {
                    // An exception while loading, listing types or constructing skips the rest of
                    // that DLL. Services already added from it are kept, and the scan moves on to
                    // the next file.
                    try
                    {
                        Assembly assembly = Assembly.LoadFrom(dllFileName);
                        Type[] classes = assembly.GetTypes();
                        foreach (Type classType in classes)
                        {
                            // Any type deriving from CloudService at any depth is instantiated
                            // through its parameterless constructor; IsSubclassOf excludes
                            // CloudService itself.
                            if (classType.IsSubclassOf(typeof(CloudService)))
                            {
                                services.Add((CloudService)Activator.CreateInstance(classType));
                            }
                        }
                    }
                    catch
                    {
                       
                    }
                }
                HasServices = services != null && services.Count > 0;
            }
        }

    }
}
