/*
 * Collects signing settings and PDF metadata from this page's controls into a SignOption, and a
 * PdfSigner actor does the signing. NewUpObjects creates the controls, InitializeComponent lays
 * them out in a signature group and a metadata group, and LoadCertificateSubgroup rebuilds the
 * signature group around the shared Global.Certificate control. UpdatePage turns the editors on or
 * off according to the busy state and whether the signature is valid. ImportActionClip and
 * ExportActionClip move the same settings to and from attributes of an XML element, using each
 * control's Name as the attribute name.
 */
using Elegant.Ui;
using System.Xml;
using brilaLio.Properties;
using TextBox = Elegant.Ui.TextBox;

namespace brilaLio {
	internal class SignPage : CertificatePage<SignOption> {

		public override string ActionName {
			// The text of the current default certificate is added after "By", so a base name A
			// and certificate text B give "AByB".
			get { return base.ActionName + "By" + Global.Certificate.DefaultCertificate.Text; }
		}

		public override bool ReadyToAct {
			// The page can act only when the base conditions hold and the signature is also valid.
			get { return base.ReadyToAct && IsSignatureValid; }
		}

		protected override SignOption PageOption {
			get {
				// A new SignOption is built on every read, so it holds the control values as they
				// are at that moment.
				var result = new SignOption();
				result.Certificate = Global.Certificate.DefaultCertificate;
				result.VisibleSignature = VisibleSignature.Checked;
				result.Reason = Reason.Text;
				result.Contact = Contact.Text;
				result.Location = Location.Text;
				result.CertifyLevel = (CertifyLevel)CertifyLevel.SelectedItem;
				result.Metadata = new PdfMetadata();
				result.Metadata.Author = Author.Text;
				result.Metadata.Title = Title.Text;
				result.Metadata.Subject = Subject.Text;
				result.Metadata.Keywords = Keywords.Text;
				result.Metadata.Creator = Creator.Text;
				result.Metadata.Producer = Producer.Text;
				return result;
			}
		}

		public override string IntroInfo {
			get {
				return Resources.SignPageIntroInfo;
			}
		}

		protected override string DestinationSuffix {
			// Appended to output names so that the signed copy does not take the source's name:
			// the source would be deleted before it is signed.
			get { return ".Signed"; }
		}

		protected override void InitializeActor() {
			actor = new PdfSigner();
		}

		protected override void LoadCertificateSubgroup() {
			// Layout is suspended so that clearing and re-adding the controls is laid out once,
			// when ResumeLayout(true) runs.
			SignatureGroup.SuspendLayout();
			SignatureGroup.Controls.Clear();
			SignatureGroup.Controls.Add(Global.Certificate);
			SignatureGroup.Controls.Add(CertifyLevel);
			SignatureGroup.SetVerticallyDistributed(CertifyLevel, true);
			SignatureGroup.Controls.Add(VisibleSignature);
			// The flow break after VisibleSignature places the separator and the three text boxes
			// after a break in the group.
			SignatureGroup.SetFlowBreak(VisibleSignature, true);
			SignatureGroup.SetVerticallyDistributed(VisibleSignature, true);
			SignatureGroup.Controls.Add(Separator);
			SignatureGroup.Controls.Add(Reason);
			SignatureGroup.Controls.Add(Contact);
			SignatureGroup.Controls.Add(Location);
			SignatureGroup.ResumeLayout(true);
		}

		public override void UpdatePage() {
			// UpdatePage can run before the controls exist, so it does nothing until then.
			if (!componentsInitialized)
				return;
			// While busy, both groups are disabled and base.UpdatePage is skipped.
			if (Global.MainWindow.IsBusy) {
				SignatureGroup.Enabled = false;
				MetadataGroup.Enabled = false;
			}
			else {
				SignatureGroup.Enabled = true;
				Global.Certificate.Enabled = true;
				// Every signature detail editor and the metadata group follow IsSignatureValid,
				// while the certificate control itself stays enabled.
				CertifyLevel.Enabled = IsSignatureValid;
				VisibleSignature.Enabled = IsSignatureValid;
				Reason.Enabled = IsSignatureValid;
				Contact.Enabled = IsSignatureValid;
				Location.Enabled = IsSignatureValid;
				Helper.EnableControl(MetadataGroup, IsSignatureValid);
				base.UpdatePage();
			}
		}

		/// <summary>
		/// This must run before InitializeComponent, because InitializeComponent sets properties on
		/// these fields.
		/// </summary>
		protected override void NewUpObjects() {
			base.NewUpObjects();
			SignatureGroup = new RibbonGroup();
			CertifyLevel = new ComboBox();
			VisibleSignature = new CheckBox();
			Separator = new Separator();
			Reason = new HoverSelectionTextBox();
			Contact = new HoverSelectionTextBox();
			Location = new HoverSelectionTextBox();
			MetadataGroup = new RibbonGroup();
			Author = new HoverSelectionTextBox();
			Title = new HoverSelectionTextBox();
			Subject = new HoverSelectionTextBox();
			Keywords = new HoverSelectionTextBox();
			Creator = new HoverSelectionTextBox();
			Producer = new HoverSelectionTextBox();
		}

		protected override void InitializeComponent() {
			base.InitializeComponent();
			((System.ComponentModel.ISupportInitialize)(this.SignatureGroup)).BeginInit();
			this.SignatureGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MetadataGroup)).BeginInit();
			this.MetadataGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// SignatureGroup signature edit box group
			// 
			this.Controls.Add(this.SignatureGroup);
			this.SignatureGroup.Controls.Add(this.CertifyLevel);
			this.SignatureGroup.Controls.Add(this.VisibleSignature);
			this.SignatureGroup.Controls.Add(this.Separator);
			this.SignatureGroup.Controls.Add(this.Reason);
			this.SignatureGroup.Controls.Add(this.Contact);
			this.SignatureGroup.Controls.Add(this.Location);
			this.SignatureGroup.DialogLauncherButtonVisible = false;
			this.SignatureGroup.Id = "dcb4639f-70bd-4c4c-869d-35de9e9bffa7";
			this.SignatureGroup.Location = new System.Drawing.Point(4, 3);
			this.SignatureGroup.Name = "SignatureGroup";
			this.SignatureGroup.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", brilaLio.Properties.Resources.Sign16)
			});
			this.SignatureGroup.Size = new System.Drawing.Size(398, 94);
			this.SignatureGroup.TabIndex = 0;
			this.SignatureGroup.Text = "Signature";
			// 
			// CertifyLevel
			// 
			this.CertifyLevel.BackColor = System.Drawing.SystemColors.Window;
			this.CertifyLevel.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.CertifyLevel.DroppedDown = false;
			this.CertifyLevel.Editable = false;
			this.CertifyLevel.Id = "7aafab1e-3510-4795-989c-ce418b89612a";
			this.CertifyLevel.InformativenessMaximumLevel = "Elegant.Ui.ComboBoxInformativenessLevel:ComboBoxWithLabel";
			this.CertifyLevel.InformativenessMinimumLevel = "Elegant.Ui.ComboBoxInformativenessLevel:ComboBoxWithLabel";
			this.CertifyLevel.Items.AddRange(certifyLevels);
			this.CertifyLevel.SelectedIndex = 0;
			this.CertifyLevel.LabelText = "Certify Level";
			this.CertifyLevel.Location = new System.Drawing.Point(1, 0);
			this.CertifyLevel.Name = "CertifyLevel";
			this.CertifyLevel.Size = new System.Drawing.Size(130, 23);
			this.CertifyLevel.Sorted = false;
			this.CertifyLevel.TabIndex = 0;
			this.CertifyLevel.TextEditorWidth = 95;
			// VisibleSignature
			// 
			this.VisibleSignature.Id = "522dd97f-e4c5-40ff-a0fb-43b9856830e0";
			this.VisibleSignature.Location = new System.Drawing.Point(133, 0);
			this.VisibleSignature.Name = "VisibleSignature";
			this.VisibleSignature.Size = new System.Drawing.Size(61, 23);
			this.VisibleSignature.TabIndex = 1;
			this.VisibleSignature.Text = "Make Signature Visible";
			// 
			// separator
			// 
			this.Separator.Id = "5ec14005-e555-4103-8305-32adb1cf1927";
			this.Separator.Location = new System.Drawing.Point(219, 7);
			this.Separator.Name = "Separator";
			this.Separator.Size = new System.Drawing.Size(2, 60);
			this.Separator.TabIndex = 4;
			// 
			// Reason
			// 
			this.Reason.Id = "34791a82-056a-4c78-b3b8-16333834bf20";
			this.Reason.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
			this.Reason.LabelAreaWidthTemplate = "Location";
			this.Reason.LabelText = "Reason";
			this.Reason.Location = new System.Drawing.Point(217, 2);
			this.Reason.Name = "Reason";
			this.Reason.Size = new System.Drawing.Size(176, 24);
			this.Reason.TabIndex = 3;
			this.Reason.TextEditorWidth = 121;
			// 
			// Contact
			// 
			this.Contact.Id = "eeba8fd6-2a22-4379-9453-2f6130eeb355";
			this.Contact.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
			this.Contact.LabelAreaWidthTemplate = "Location";
			this.Contact.LabelText = "Contact";
			this.Contact.Location = new System.Drawing.Point(217, 26);
			this.Contact.Name = "Contact";
			this.Contact.Size = new System.Drawing.Size(176, 24);
			this.Contact.TabIndex = 4;
			this.Contact.TextEditorWidth = 121;
			// 
			// Location
			// 
			this.Location.Id = "f5c62ad9-f08a-43b2-ab22-c0d8c4902534";
			this.Location.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
			this.Location.LabelAreaWidthTemplate = "";
			this.Location.LabelText = "Location";
			this.Location.Location = new System.Drawing.Point(217, 50);
			this.Location.Name = "Location";
			this.Location.Size = new System.Drawing.Size(176, 24);
			this.Location.TabIndex = 5;
			this.Location.TextEditorWidth = 121;

			// 
			// MetadataGroup
			// 
			this.Controls.Add(this.MetadataGroup);
			this.MetadataGroup.Controls.Add(this.Author);
			this.MetadataGroup.Controls.Add(this.Title);
			this.MetadataGroup.Controls.Add(this.Subject);
			this.MetadataGroup.Controls.Add(this.Keywords);
			this.MetadataGroup.Controls.Add(this.Creator);
			this.MetadataGroup.Controls.Add(this.Producer);
			this.MetadataGroup.DialogLauncherButtonVisible = false;
			this.MetadataGroup.Id = "95292097-6216-4d5a-a9cd-7451fa5872f9";
			this.MetadataGroup.Location = new System.Drawing.Point(404, 3);
			this.MetadataGroup.Name = "MetadataGroup";
			this.MetadataGroup.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", brilaLio.Properties.Resources.Metadata16)
			});
			this.MetadataGroup.Size = new System.Drawing.Size(363, 94);
			this.MetadataGroup.TabIndex = 1;
			this.MetadataGroup.Text = "Metadata";
			// 
			// Author
			// 
			this.Author.Id = "71af2a87-ae24-4355-a163-99cfda721416";
			this.Author.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
			this.Author.LabelAreaWidthTemplate = "Subject";
			this.Author.LabelText = "Author";
			this.Author.Location = new System.Drawing.Point(4, 2);
			this.Author.Name = "Author";
			this.Author.Size = new System.Drawing.Size(176, 24);
			this.Author.TabIndex = 6;
			this.Author.TextEditorWidth = 128;
			//
			// Title
			//
			this.Title.Id = "fa524ea8-bfb1-47f6-8548-55b3869ed7e7";
			this.Title.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
			this.Title.LabelAreaWidthTemplate = "Subject";
			this.Title.LabelText = "Title";
			this.Title.Location = new System.Drawing.Point(4, 26);
			this.Title.Name = "Title";
			this.Title.Size = new System.Drawing.Size(176, 24);
			this.Title.TabIndex = 7;
			this.Title.TextEditorWidth = 128;
			// 
			// Subject
			// 
			this.Subject.Id = "2130adca-8c36-4e5c-b9a7-9a01a3b17ce2";
			this.Subject.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
			this.Subject.LabelAreaWidthTemplate = "";
			this.Subject.LabelText = "Subject";
			this.Subject.Location = new System.Drawing.Point(4, 50);
			this.Subject.Name = "Subject";
			this.Subject.Size = new System.Drawing.Size(176, 24);
			this.Subject.TabIndex = 8;
			this.Subject.TextEditorWidth = 128;
			// 
			// Keywords
			// 
			this.Keywords.Id = "56662e7a-c368-4d3d-8882-1dcbdd7633b0";
			this.Keywords.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
			this.Keywords.LabelAreaWidthTemplate = "";
			this.Keywords.LabelText = "Keywords";
			this.Keywords.Location = new System.Drawing.Point(182, 2);
			this.Keywords.Name = "Keywords";
			this.Keywords.Size = new System.Drawing.Size(176, 24);
			this.Keywords.TabIndex = 9;
			this.Keywords.TextEditorWidth = 116;
			// 
			// Creator
			// 
			this.Creator.Id = "728de84e-551b-4907-9a28-372ffff576a9";
			this.Creator.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
			this.Creator.LabelAreaWidthTemplate = "Keywords";
			this.Creator.LabelText = "Creator";
			this.Creator.Location = new System.Drawing.Point(182, 26);
			this.Creator.Name = "Creator";
			this.Creator.Size = new System.Drawing.Size(176, 24);
			this.Creator.TabIndex = 10;
			this.Creator.TextEditorWidth = 116;
			// 
			// Producer
			// 
			this.Producer.Id = "8a53b14d-82b9-4921-882b-885e62adafb7";
			this.Producer.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
			this.Producer.LabelAreaWidthTemplate = "Keywords";
			this.Producer.LabelText = "Producer";
			this.Producer.Location = new System.Drawing.Point(182, 50);
			this.Producer.Name = "Producer";
			this.Producer.Size = new System.Drawing.Size(176, 24);
			this.Producer.TabIndex = 11;
			this.Producer.TextEditorWidth = 116;

			((System.ComponentModel.ISupportInitialize)(this.SignatureGroup)).EndInit();
			this.SignatureGroup.ResumeLayout(false);
			this.SignatureGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MetadataGroup)).EndInit();
			this.MetadataGroup.ResumeLayout(false);
			this.MetadataGroup.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The combo box gets its items from this array, and its index is exported plus one, so
		/// "Form Filling" at index 2 is saved as "3".
		/// </summary>
		private CertifyLevel[] certifyLevels = new CertifyLevel[] {
			new CertifyLevel("None"),
			new CertifyLevel("No Changes Allowed"),
			new CertifyLevel("Form Filling"),
			new CertifyLevel("Form Filling and Annotations")
		};

		private RibbonGroup SignatureGroup;
		private ComboBox CertifyLevel;
		private CheckBox VisibleSignature;
		private Separator Separator;
		private TextBox Reason;
		private TextBox Contact;
		private TextBox Location;
		private RibbonGroup MetadataGroup;
		private TextBox Author;
		private TextBox Title;
		private TextBox Subject;
		private TextBox Keywords;
		private TextBox Creator;
		private TextBox Producer;

		public SignPage() { }

		/// <summary>
		/// XmlElement.GetAttribute returns an empty string when an attribute is missing. So a
		/// missing attribute clears each text box, but the certificate is replaced only when a name
		/// is present.
		/// </summary>
		public override void ImportActionClip(XmlElement actionClipNode) {
			var certificateName = actionClipNode.GetAttribute(Global.Certificate.Name);
			if (!string.IsNullOrEmpty(certificateName)) {
				Global.Certificate.DefaultCertificate = new CertificateDropDownItem(Global.Certificate, certificateName, Global.Certificate.CertificateItem_Click);
			}
			SetComboBoxByActionClip(actionClipNode, CertifyLevel);
			SetCheckBoxByActionClip(actionClipNode, VisibleSignature);
			Reason.Text = actionClipNode.GetAttribute(Reason.Name);
			Contact.Text = actionClipNode.GetAttribute(Contact.Name);
			Location.Text = actionClipNode.GetAttribute(Location.Name);
			Author.Text = actionClipNode.GetAttribute(Author.Name);
			Title.Text = actionClipNode.GetAttribute(Title.Name);
			Subject.Text = actionClipNode.GetAttribute(Subject.Name);
			Keywords.Text = actionClipNode.GetAttribute(Keywords.Name);
			Creator.Text = actionClipNode.GetAttribute(Creator.Name);
			Producer.Text = actionClipNode.GetAttribute(Producer.Name);
			// The page is refreshed so that control enablement matches the imported certificate.
			UpdatePage();
		}

		public override void ExportActionClip(XmlElement actionClipNode) {
			// The certificate name is written only when the certificate is valid, so an export can
			// lack that attribute.
			if (Global.Certificate.IsValid)
				actionClipNode.SetAttribute(Global.Certificate.Name, Global.Certificate.DefaultCertificate.CertificateName);
			SetXmlElementAttribute(actionClipNode, CertifyLevel.Name, (CertifyLevel.SelectedIndex + 1).ToString());
			// Checked.ToString() writes "True" or "False".
			SetXmlElementAttribute(actionClipNode, VisibleSignature.Name, VisibleSignature.Checked.ToString());
			SetXmlElementAttribute(actionClipNode, Reason.Name, Reason.Text);
			SetXmlElementAttribute(actionClipNode, Contact.Name, Contact.Text);
			SetXmlElementAttribute(actionClipNode, Location.Name, Location.Text);
			SetXmlElementAttribute(actionClipNode, Author.Name, Author.Text);
			SetXmlElementAttribute(actionClipNode, Title.Name, Title.Text);
			SetXmlElementAttribute(actionClipNode, Subject.Name, Subject.Text);
			SetXmlElementAttribute(actionClipNode, Keywords.Name, Keywords.Text);
			SetXmlElementAttribute(actionClipNode, Creator.Name, Creator.Text);
			SetXmlElementAttribute(actionClipNode, Producer.Name, Producer.Text);
		}
	}
}
