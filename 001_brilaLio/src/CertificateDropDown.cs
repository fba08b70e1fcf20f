/*
 * Offers the certificates of the system store as menu items and tracks one of them as the default.
 * RefreshMenuItems rebuilds the base menu and adds one item per store certificate, keyed by
 * subject. When nothing ends up listed, it clears the default and shows a help notification.
 * Picking an item makes it the default while it is still in the store, or reports it as missing;
 * either way the current page from Global is asked to update. Reading DefaultCertificate also
 * drops a default whose certificate has left the store.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using KNotifier;
using Elegant.Ui;
using System.Security.Cryptography.X509Certificates;

namespace brilaLio
{
    public class CertificateDropDown : SellanexDropDown
    {
        private PopupMenu Certificates;

        private static SellanexRibbonPage HostPage
        {
            get
            {
                return Global.CurrentPage;
            }
        }

        private CertificateDropDownItem defaultCertificate;
        /// <summary>
        /// The getter has side effects: a default no longer found in the store is cleared, the
        /// selection is emptied and the host page is refreshed before null is returned.
        /// </summary>
        public CertificateDropDownItem DefaultCertificate
        {
            get
            {
                if (defaultCertificate != null && !defaultCertificate.IsValid)
                {
                    defaultCertificate = null;
                    this.SelectedItem = String.Empty;

                    if (HostPage != null)
                    {
                        HostPage.UpdatePage();
                    }
                }

                return defaultCertificate;
            }
            set
            {
                // Invalid values are ignored and the old default is kept; value must not be null,
                // as IsValid is read from it.
                if (!value.IsValid)
                {
                    return;
                }

                // This is a reference comparison, since no equality operator is declared, so a new
                // item with the same text is still passed to AddItem and selected.
                if (value != this.defaultCertificate)
                {
                    this.AddItem(value);
                    this.SelectedItem = value.Text;
                }
                this.defaultCertificate = value;
            }
        }

        public bool IsValid
        {
            get
            {
                return this.defaultCertificate != null && this.defaultCertificate.IsValid;
            }
        }

        public CertificateDropDown()
            : base()
        {
            this.InitializeComponents();
            this.Name = "Certificate";
        }

        public void CertificateItem_Click(Object sender, System.EventArgs e)
        {
            ToggleButton certificateMenuItem = (ToggleButton)sender;

            // The clicked button's Tag is expected to hold its certificate item.
            CertificateDropDownItem item = (CertificateDropDownItem)certificateMenuItem.Tag;

            if (!item.IsValid)
            {
                if (item == this.DefaultCertificate)
                {
                    RefreshMenuItems();
                }

                Global.ShowNotification(Properties.Resources.ItemNotFound.Replace("{item}", item.Text));
            }
            else
            {
                this.DefaultCertificate = item;
            }

            HostPage.UpdatePage();
        }

        private void InitializeComponents()
        {
            this.Certificates = new PopupMenu();

            ((System.ComponentModel.ISupportInitialize)(this.Certificates)).BeginInit();
            // 
            // Generic
            // 
            this.Id = "a184c9d1-dd8d-484b-88cb-df57f22c1a09";
            this.Location = new System.Drawing.Point(218, 50);
            this.MaxItemsCount = 10;
            this.Popup = this.Certificates;
            this.Size = new System.Drawing.Size(211, 24);
            this.TabIndex = 5;
            this.Text = "Select Your Certificate";
            // 
            // Certificates
            // 
            this.Certificates.PlacementMode = Elegant.Ui.PopupPlacementMode.Left;
            this.Certificates.Size = new System.Drawing.Size(100, 100);
            ((System.ComponentModel.ISupportInitialize)(this.Certificates)).EndInit();
        }

        protected void LoadSystemCertificates()
        {
            foreach (X509Certificate2 cert in SystemCertificateStore.SystemCertificates)
            {
                CertificateDropDownItem item
                    = new CertificateDropDownItem(this, cert.Subject, new EventHandler(CertificateItem_Click));

                this.AddItem(item);
            }
        }

        public override void RefreshMenuItems()
        {
            base.RefreshMenuItems();
            LoadSystemCertificates();

            // No menu entries or no attached items means there is no usable certificate. The field
            // is cleared directly, bypassing the getter's side effects, and the notification
            // offers to open a help page on importing one.
            if (this.DropDownMenuItems.Count == 0 || this.attachItems.Count == 0)
            {
                this.defaultCertificate = null;
                Global.MainWindow.ShowNotification(Properties.Resources.NoDigitalCertificates, new MethodInvoker(delegate
                {
                    Uri url = new Uri("http://www.pdfhelp.example/Help/Importing.Certificate.in.Internet.Explorer.htm");
                    Helper.OpenUrl(url);
                }));
            }
        }
    }
}
