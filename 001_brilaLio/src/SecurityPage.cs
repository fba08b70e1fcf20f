using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Elegant.Ui;
using System.Xml;
using System;

namespace brilaLio
{
	/// <summary>
	/// Adds a cryptography ribbon group to a certificate page, with a choice between an owner
	/// password and a certificate. The radio buttons decide which input is enabled, and readiness
	/// needs the enabled one to be usable. Changes to the radios or the password run the base
	/// handler. The choice, the password and the certificate name go to and from action-clip XML
	/// attributes.
	/// </summary>
	internal class SecurityPage<OptionType> : CertificatePage<OptionType>
	{
		protected Elegant.Ui.RibbonGroup CryptoGroup;
		protected Elegant.Ui.RadioButton PasswordSecurity;
		protected Elegant.Ui.RadioButton CertificateSecurity;
		protected Elegant.Ui.TextBox OwnerPassword;

		protected bool IsPasswordSecurity
		{
			get
			{
				return this.PasswordSecurity.Checked;
			}
		}
		/// <summary>
		/// The value is written to and read from action clips by its enum name.
		/// </summary>
		protected SecurityLevelId SecurityLevel
		{
			get
			{
                return IsPasswordSecurity ? SecurityLevelId.PasswordSecurity : SecurityLevelId.CertificateSecurity;
			}
		}
		protected virtual bool Ready
		{
			get
			{
				// && binds tighter than ||, so the page is ready if the enabled password box holds
				// text, or the enabled shared certificate control is valid. UpdatePage keeps
				// exactly one of them enabled.
				return this.OwnerPassword.Enabled && !string.IsNullOrEmpty(this.OwnerPassword.Text) 
					|| Global.Certificate.Enabled && Global.Certificate.IsValid;
			}
		}
		public override bool ReadyToAct
		{
			get
			{
				return base.ReadyToAct && Ready;
			}
		}
		public override string ActionName
		{
			get
			{
				// For example, "By" + "Password" in password mode, or "By" plus the default
				// certificate item's text otherwise.
				return base.ActionName + "By" + (PasswordSecurity.Checked ? "Password" : Global.Certificate.DefaultCertificate.Text);
			}
		}
		protected void EncryptMethod_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdatePage();
		}
		/// <summary>
		/// Does nothing before the components exist. While the main window is busy, the whole group
		/// is disabled and nothing else changes.
		/// </summary>
		public override void UpdatePage()
		{
			if(! componentsInitialized) return;
			if(Global.MainWindow.IsBusy)
			{
				CryptoGroup.Enabled = false;
				return;
			}
			Helper.EnableControl(CryptoGroup, true);
			OwnerPassword.Enabled = IsPasswordSecurity;
			Global.Certificate.Enabled = ! IsPasswordSecurity;

			base.UpdatePage();
		}
		/// <summary>
		/// The shared Global.Certificate control is placed in this group. WinForms lets a control
		/// have only one parent, so this takes it from any other parent.
		/// </summary>
		protected override void LoadCertificateSubgroup()
		{
			CryptoGroup.Controls.Add(Global.Certificate);
		}
		protected override void InstallEventHandlers()
		{
			this.PasswordSecurity.Click += defaultHandler;
			this.CertificateSecurity.Click += this.defaultHandler;
			this.OwnerPassword.TextChanged += this.defaultHandler;
		}
		/// <summary>
		/// The mode is read from the attribute named by the radio group. Enum.Parse throws if that
		/// attribute is absent or holds an unknown name. If there is no certificate name, the
		/// current default certificate is left unchanged.
		/// </summary>
		public override void ImportActionClip(XmlElement actionClipNode)
		{
			SecurityLevelId securityLevel = (SecurityLevelId)Enum.Parse(typeof(SecurityLevelId),actionClipNode.GetAttribute(PasswordSecurity.RadioGroupName));
			PasswordSecurity.Checked = securityLevel == SecurityLevelId.PasswordSecurity;
			CertificateSecurity.Checked = securityLevel == SecurityLevelId.CertificateSecurity;
			OwnerPassword.Text = actionClipNode.GetAttribute(OwnerPassword.Name);
			string certName = actionClipNode.GetAttribute(Global.Certificate.Name);
			if(!string.IsNullOrEmpty(certName))
				Global.Certificate.DefaultCertificate =  new CertificateDropDownItem(Global.Certificate,certName,Global.Certificate.CertificateItem_Click);
			UpdatePage();
		}
		public override void ExportActionClip(XmlElement actionClipNode)
		{
			SetXmlElementAttribute(actionClipNode,PasswordSecurity.RadioGroupName,SecurityLevel.ToString());
			SetXmlElementAttribute(actionClipNode,OwnerPassword.Name,OwnerPassword.Text);
			// The certificate attribute is written only when a named default certificate exists,
			// which matches the empty check in ImportActionClip.
			if(Global.Certificate.DefaultCertificate != null && !string.IsNullOrEmpty(Global.Certificate.DefaultCertificate.CertificateName))
				actionClipNode.SetAttribute(Global.Certificate.Name,Global.Certificate.DefaultCertificate.CertificateName);
		}
		/// <summary>
		/// These fields must exist before InitializeComponent, which sets them up and adds them to
		/// the group.
		/// </summary>
		protected override void NewUpObjects()
		{
			base.NewUpObjects();
			CryptoGroup = new Elegant.Ui.RibbonGroup();
			this.PasswordSecurity = new Elegant.Ui.RadioButton();
			this.CertificateSecurity = new Elegant.Ui.RadioButton();
			OwnerPassword = new HoverSelectionTextBox();
		}
		/// <summary>
		/// Designer-style layout. PasswordSecurity starts checked, so password mode is the first
		/// state.
		/// </summary>
		protected override void InitializeComponent()
		{
			base.InitializeComponent();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// CryptoGroup
			// 
			((System.ComponentModel.ISupportInitialize)(this.CryptoGroup)).BeginInit();
			this.CryptoGroup.SuspendLayout();
			this.Controls.Add(this.CryptoGroup);
			this.CryptoGroup.Controls.Add(this.PasswordSecurity);
			this.CryptoGroup.Controls.Add(this.CertificateSecurity);
			this.CryptoGroup.Controls.Add(this.OwnerPassword);
			this.CryptoGroup.DialogLauncherButtonVisible = false;
			this.CryptoGroup.Id = "890B510E-2447-4637-9D13-3896FC515A3F";
			this.CryptoGroup.Location = new System.Drawing.Point(4, 3);
			this.CryptoGroup.Name = "CryptoGroup";
			this.CryptoGroup.Size = new System.Drawing.Size(434, 94);
			this.CryptoGroup.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.Crypto16)});
			this.CryptoGroup.TabIndex = 5;
			this.CryptoGroup.Text = "Cryptography";
			// 
			// PasswordSecurity
			// 
			this.PasswordSecurity.Checked = true;
			this.PasswordSecurity.Id = "fae6e481-5ac2-4cb1-a29f-c64cd8de4c26";
			this.PasswordSecurity.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.PasswordSecurity.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.PasswordSecurity.Location = new System.Drawing.Point(480, 235);
			this.PasswordSecurity.Name = "PasswordSecurity";
			this.PasswordSecurity.RadioGroupName = "SecurityLevel";
			this.PasswordSecurity.ScreenTip.Text = "Password Security";
			this.PasswordSecurity.Size = new System.Drawing.Size(143, 37);
			this.PasswordSecurity.TabIndex = 12;
			this.PasswordSecurity.Text = "Password Security";
			this.PasswordSecurity.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			// 
			// CertificateSecurity
			// 
			this.CertificateSecurity.Id = "d577baaf-3d82-482b-9820-b7d865ea2444";
			this.CertificateSecurity.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.CertificateSecurity.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.CertificateSecurity.Location = new System.Drawing.Point(480, 273);
			this.CertificateSecurity.Name = "CertificateSecurity";
			this.CertificateSecurity.RadioGroupName = "SecurityLevel";
			this.CertificateSecurity.ScreenTip.Text = "Certificate Security";
			this.CertificateSecurity.Size = new System.Drawing.Size(143, 37);
			this.CertificateSecurity.TabIndex = 13;
			this.CertificateSecurity.Text = "Certificate Security";
			this.CertificateSecurity.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			// OwnerPassword
			this.OwnerPassword.BannerText = "Owner Password";
			this.OwnerPassword.Id = "8D676747-9D19-46ce-96F1-CD91F23B44B9";
			this.OwnerPassword.ImeMode = ImeMode.Disable;
			this.OwnerPassword.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
			this.OwnerPassword.LabelAreaWidthTemplate = "Confirm Password";
			this.OwnerPassword.LabelText = "Owner Password";
			this.OwnerPassword.Location = new System.Drawing.Point(4, 26);
			this.OwnerPassword.Name = "OwnerPassword";
            this.OwnerPassword.PasswordChar = '●';
			this.OwnerPassword.Size = new System.Drawing.Size(211, 24);
			this.OwnerPassword.TabIndex = 1;
			this.OwnerPassword.TextEditorWidth = 95;
            this.OwnerPassword.UseSystemPasswordChar = true;
			((System.ComponentModel.ISupportInitialize)(this.CryptoGroup)).EndInit();
			this.CryptoGroup.ResumeLayout(false);
			this.CryptoGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
