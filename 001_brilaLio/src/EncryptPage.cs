/*
 * Ribbon page that collects PDF encryption settings and passes them to a PdfEncryptor. The
 * settings are a security level, either passwords or the default certificate, and a set of
 * permissions. Following the SecurityPage pattern, NewUpObjects creates the extra controls,
 * InitializeComponent lays them out in CryptoGroup and a Permissions group, and
 * InstallEventHandlers wires them up. UpdatePage enables controls based on the busy state, the
 * security kind and Ready. Action clips save these choices as XML attributes and restore them.
 */
using Elegant.Ui;
using System;
using System.Collections.Generic;
using System.Xml;

namespace brilaLio
{
  class EncryptPage : SecurityPage<EncryptOption>
  {
    /// <summary>
    /// The order matters: EnablePermissions picks the last entry for full access and the first for
    /// none, and ExportActionClip stores the position rather than the text.
    /// </summary>
    EditingPermission[] editingPermissions
      = new EditingPermission[]
      {
        new EditingPermission("None"),
        new EditingPermission("Creating, inserting, deleting and rotating pages"),
        new EditingPermission("Filling-in form fields and signing"),
        new EditingPermission("Commenting, filling-in form fields and signing"),
        new EditingPermission("All except page extraction"),
      };

    /// <summary>
    /// Shared by all instances; the same order rules apply as for the editing list.
    /// </summary>
    static PrintingPermission[] printingPermissions
      = new PrintingPermission[]
      {
        new PrintingPermission("None"),
        new PrintingPermission("Low resolution"),
        new PrintingPermission("High resolution"),
      };

    /// <summary>
    /// Reads the current control state into a new Permission. The casts depend on both combos
    /// having a selection, which InitializeComponent sets to index 0.
    /// </summary>
    private Permission Permission
    {
      get { return new Permission { AllowCopyContent = CopyContentPermission.Checked, AllowScreenReader = ScreenReaderPermission.Checked, PrintingPermission = ((PrintingPermission)this.PrintingPermission.SelectedItem).Id, EditingPermission = ((EditingPermission)this.EditingPermission.SelectedItem).Id }; }
    }

    protected override bool Ready
    {
      get
      {
        bool ready = base.Ready;
        // The confirmation must match only while the owner password box is enabled; otherwise the
        // base readiness stands alone.
        if (ready && OwnerPassword.Enabled)
        {
          ready &= OwnerPassword.Text == ConfirmOwnerPassword.Text;
        }
        return ready;
      }
    }

    protected override EncryptOption PageOption
    {
      get
      {
        var option = new EncryptOption();
        option.SecurityLevel = this.SecurityLevel;
        // Certificate security uses the default certificate and leaves both passwords unset.
        // Permissions are attached in either case.
        if (SecurityLevel == SecurityLevelId.CertificateSecurity)
        {
          option.Certificate = Global.Certificate.DefaultCertificate;
        }
        else
        {
          option.OwnerPassword = this.OwnerPassword.Text;
          option.OpenPassword = this.OpenPassword.Text;
        }
        option.Permission = this.Permission;
        return option;
      }
    }

    Elegant.Ui.TextBox ConfirmOwnerPassword;
    Elegant.Ui.TextBox OpenPassword;
    Elegant.Ui.RibbonGroup PermissionsGroup;
    Elegant.Ui.CheckBox CopyContentPermission;
    Elegant.Ui.CheckBox ScreenReaderPermission;
    Elegant.Ui.ComboBox PrintingPermission;
    Elegant.Ui.Separator Separator;
    Elegant.Ui.ComboBox EditingPermission;
    Elegant.Ui.Button DenyAnyAccess;
    Elegant.Ui.Button EnableFullAccess;

    public override string IntroInfo
    {
      get { return Properties.Resources.EncryptPageIntroInfo; }
    }

    protected override string DestinationSuffix
    {
      get { return ".Encrypted"; }
    }

    protected override void InitializeActor()
    {
      actor = new PdfEncryptor();
    }

    protected override void InstallEventHandlers()
    {
      base.InstallEventHandlers();
      // Edits to the confirmation box go to the same defaultHandler, so a mismatch can be reacted
      // to as the user types.
      ConfirmOwnerPassword.TextChanged += defaultHandler;
      CopyContentPermission.CheckedChanged += new EventHandler(CopyContentPermission_CheckedChanged);
    }

    public override void UpdatePage()
    {
      // Skips the update until the controls exist.
      if (!componentsInitialized) return;
      base.UpdatePage();
      // While busy, only the permissions group is locked here; the other controls are left to the
      // base update.
      if (Global.MainWindow.IsBusy)
      {
        PermissionsGroup.Enabled = false;
      }
      else
      {
        ConfirmOwnerPassword.Enabled = IsPasswordSecurity;
        OpenPassword.Enabled = IsPasswordSecurity;
        Helper.EnableControl(PermissionsGroup, Ready);
        // Keeps the screen reader box locked while copying is allowed, matching
        // CopyContentPermission_CheckedChanged.
        this.ScreenReaderPermission.Enabled = !this.CopyContentPermission.Checked;
      }
    }

    /// <summary>
    /// True selects the last combo entries (High resolution and All except page extraction); false
    /// selects None in both. Setting the copy box also fires its CheckedChanged handler.
    /// </summary>
    private void EnablePermissions(bool enable)
    {
      this.CopyContentPermission.Checked = enable;
      this.ScreenReaderPermission.Checked = enable;
      if (enable)
      {
        this.PrintingPermission.SelectedIndex = this.PrintingPermission.Items.Count - 1;
        this.EditingPermission.SelectedIndex = this.EditingPermission.Items.Count - 1;
      }
      else
      {
        this.PrintingPermission.SelectedIndex = 0;
        this.EditingPermission.SelectedIndex = 0;
      }
    }


    protected void EnableAllAccess_Click(object sender, EventArgs e)
    {
      EnablePermissions(true);
    }

    protected void DenyAnyAccess_Click(object sender, EventArgs e)
    {
      EnablePermissions(false);
    }

    /// <summary>
    /// Allowing copying forces the screen reader permission on and disables that box. Unchecking
    /// copying re-enables it and leaves its check as it was.
    /// </summary>
    protected void CopyContentPermission_CheckedChanged(object sender, EventArgs e)
    {
      var cb = (Elegant.Ui.CheckBox)sender;
      ScreenReaderPermission.Enabled = !cb.Checked;
      ScreenReaderPermission.Checked = cb.Checked || ScreenReaderPermission.Checked;
    }

    protected override void LoadCertificateSubgroup()
    {
      base.LoadCertificateSubgroup();
      CryptoGroup.SetVerticallyDistributed(PasswordSecurity, true);
      CryptoGroup.SetVerticallyDistributed(CertificateSecurity, true);
      CryptoGroup.SetFlowBreak(CertificateSecurity, true);
    }

    public override void ImportActionClip(XmlElement actionClipNode)
    {
      base.ImportActionClip(actionClipNode);
      // Copies the owner password loaded by the base into the confirmation, so a restored clip
      // passes the equality check in Ready.
      ConfirmOwnerPassword.Text = OwnerPassword.Text;
      OpenPassword.Text = actionClipNode.GetAttribute(OpenPassword.Name);
      SellanexRibbonPage.SetCheckBoxByActionClip(actionClipNode, ScreenReaderPermission);
      SellanexRibbonPage.SetCheckBoxByActionClip(actionClipNode, CopyContentPermission);
      SellanexRibbonPage.SetComboBoxByActionClip(actionClipNode, PrintingPermission);
      SellanexRibbonPage.SetComboBoxByActionClip(actionClipNode, EditingPermission);
    }

    public override void ExportActionClip(XmlElement actionClipNode)
    {
      base.ExportActionClip(actionClipNode);
      SellanexRibbonPage.SetXmlElementAttribute(actionClipNode, OpenPassword.Name, OpenPassword.Text);
      SellanexRibbonPage.SetXmlElementAttribute(actionClipNode, CopyContentPermission.Name, CopyContentPermission.Checked.ToString());
      SellanexRibbonPage.SetXmlElementAttribute(actionClipNode, ScreenReaderPermission.Name, ScreenReaderPermission.Checked.ToString());
      // Stores one-based positions: Low resolution, at index 1, is saved as "2".
      SellanexRibbonPage.SetXmlElementAttribute(actionClipNode, PrintingPermission.Name, (PrintingPermission.SelectedIndex + 1).ToString());
      SellanexRibbonPage.SetXmlElementAttribute(actionClipNode, EditingPermission.Name, (EditingPermission.SelectedIndex + 1).ToString());
    }

    /// <summary>
    /// Creates the controls before InitializeComponent configures them; the base objects come
    /// first.
    /// </summary>
    protected override void NewUpObjects()
    {
      base.NewUpObjects();
      ConfirmOwnerPassword = new HoverSelectionTextBox();
      OpenPassword = new HoverSelectionTextBox();
      PermissionsGroup = new Elegant.Ui.RibbonGroup();
      CopyContentPermission = new Elegant.Ui.CheckBox();
      ScreenReaderPermission = new Elegant.Ui.CheckBox();
      PrintingPermission = new Elegant.Ui.ComboBox();
      Separator = new Elegant.Ui.Separator();
      EditingPermission = new Elegant.Ui.ComboBox();
      DenyAnyAccess = new Elegant.Ui.Button();
      EnableFullAccess = new Elegant.Ui.Button();
    }

    /// <summary>
    /// Adds the password boxes to the base CryptoGroup and builds the Permissions group, suspending
    /// layout until everything is placed. Each combo starts at index 0, which is None.
    /// </summary>
    protected override void InitializeComponent()
    {
      base.InitializeComponent();
      ((System.ComponentModel.ISupportInitialize)this.PermissionsGroup).BeginInit();
      this.PermissionsGroup.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      this.CryptoGroup.Controls.Add(this.ConfirmOwnerPassword);
      this.CryptoGroup.Controls.Add(this.OpenPassword);
      // 
      // ConfirmOwnerPassword
      // 
      this.ConfirmOwnerPassword.BannerText = "Confirm Passwod";
      this.ConfirmOwnerPassword.Id = "ed95d828-eddc-4f91-8eeb-37d4da419573";
      this.ConfirmOwnerPassword.ImeMode = System.Windows.Forms.ImeMode.Disable;
      this.ConfirmOwnerPassword.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
      this.ConfirmOwnerPassword.LabelText = "Confirm Password";
      this.ConfirmOwnerPassword.Location = new System.Drawing.Point(4, 50);
      this.ConfirmOwnerPassword.Name = "ConfirmOwnerPassword";
      this.ConfirmOwnerPassword.PasswordChar = '●';
      this.ConfirmOwnerPassword.Size = new System.Drawing.Size(211, 24);
      this.ConfirmOwnerPassword.TabIndex = 2;
      this.ConfirmOwnerPassword.TextEditorWidth = 95;
      this.ConfirmOwnerPassword.UseSystemPasswordChar = true;

      // 
      // OpenPassword
      // 
      this.OpenPassword.BannerText = "Open Password";
      this.OpenPassword.Id = "ba5837b0-98a7-4070-aadb-c09053b24fba";
      this.OpenPassword.ImeMode = System.Windows.Forms.ImeMode.Disable;
      this.OpenPassword.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
      this.OpenPassword.LabelAreaWidthTemplate = "Confirm Password";
      this.OpenPassword.LabelText = "Open Password";
      this.OpenPassword.Location = new System.Drawing.Point(217, 2);
      this.OpenPassword.Name = "OpenPassword";
      this.OpenPassword.PasswordChar = '●';
      this.OpenPassword.Size = new System.Drawing.Size(211, 24);
      this.OpenPassword.TabIndex = 3;
      this.OpenPassword.TextEditorWidth = 95;
      this.OpenPassword.UseSystemPasswordChar = true;
      // 
      // PermissionsGroup
      // 
      this.Controls.Add(this.PermissionsGroup);
      this.PermissionsGroup.Controls.Add(this.CopyContentPermission);
      this.PermissionsGroup.Controls.Add(this.ScreenReaderPermission);
      this.PermissionsGroup.Controls.Add(this.PrintingPermission);
      this.PermissionsGroup.Controls.Add(this.Separator);
      this.PermissionsGroup.Controls.Add(this.EditingPermission);
      this.PermissionsGroup.Controls.Add(this.DenyAnyAccess);
      this.PermissionsGroup.Controls.Add(this.EnableFullAccess);
      this.PermissionsGroup.DialogLauncherButtonVisible = false;
      this.PermissionsGroup.Id = "3dc5276d-63f0-44b4-8d1b-e19bd53e96e8";
      this.PermissionsGroup.Location = new System.Drawing.Point(240, 3);
      this.PermissionsGroup.Name = "PermissionGroup";
      this.PermissionsGroup.Size = new System.Drawing.Size(323, 94);
      this.PermissionsGroup.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.Permission16)});
      this.PermissionsGroup.TabIndex = 1;
      this.PermissionsGroup.Text = "Permissions";
      // 
      // CopyContentPermission
      // 
      this.CopyContentPermission.Id = "70377df1-f7ce-4294-9ce6-aa5b614b5f3b";
      this.CopyContentPermission.Location = new System.Drawing.Point(4, 26);
      this.CopyContentPermission.Name = "CopyContentPermission";
      this.CopyContentPermission.Size = new System.Drawing.Size(138, 24);
      this.CopyContentPermission.TabIndex = 0;
      this.CopyContentPermission.Text = "Allow Copying of Content";
      // 
      // ScreenReaderPermission
      // 
      this.ScreenReaderPermission.Id = "ef3ccd3a-de11-45ee-abb4-ea27c457182a";
      this.ScreenReaderPermission.Location = new System.Drawing.Point(4, 2);
      this.ScreenReaderPermission.Name = "ScreenReaderPermission";
      this.ScreenReaderPermission.Size = new System.Drawing.Size(120, 24);
      this.ScreenReaderPermission.TabIndex = 3;
      this.ScreenReaderPermission.Text = "Allow Screen Reader";
      // 
      // PrintingPermission
      // 
      this.PrintingPermission.BackColor = System.Drawing.SystemColors.Window;
      this.PrintingPermission.DrawMode = System.Windows.Forms.DrawMode.Normal;
      this.PrintingPermission.DroppedDown = false;
      this.PrintingPermission.Editable = false;
      this.PrintingPermission.FormatInfo = null;
      this.PrintingPermission.FormatString = "";
      this.PrintingPermission.FormattingEnabled = true;
      this.PrintingPermission.Id = "6d8daa9d-7680-4a62-96eb-502f82f69116";
      this.PrintingPermission.LabelAreaWidthTemplate = "";
      this.PrintingPermission.LabelText = "Print";
      this.PrintingPermission.Location = new System.Drawing.Point(4, 50);
      this.PrintingPermission.InformativenessMinimumLevel = "Elegant.Ui.ComboBoxInformativenessLevel:ComboBoxWithImageAndLabel";
      this.PrintingPermission.Name = "PrintingPermission";
      this.PrintingPermission.Size = new System.Drawing.Size(154, 24);
      this.PrintingPermission.Sorted = false;
      this.PrintingPermission.TabIndex = 4;
      this.PrintingPermission.Text = "Not Allowed";
      this.PrintingPermission.TextEditorWidth = 92;

      this.PrintingPermission.Items.AddRange(printingPermissions);
      this.PrintingPermission.SelectedIndex = 0;
      // 
      // EditingPermission
      // 
      this.EditingPermission.BackColor = System.Drawing.SystemColors.Window;
      this.EditingPermission.DrawMode = System.Windows.Forms.DrawMode.Normal;
      this.EditingPermission.DroppedDown = false;
      this.EditingPermission.Editable = false;
      this.EditingPermission.FormatInfo = null;
      this.EditingPermission.FormatString = "";
      this.EditingPermission.FormattingEnabled = true;
      this.EditingPermission.Id = "2a4ee48c-62ec-419e-9a87-6a350d7454d9";
      this.EditingPermission.LabelAreaWidthTemplate = "";
      this.EditingPermission.LabelText = "Edit";
      this.EditingPermission.Location = new System.Drawing.Point(160, 2);
      this.EditingPermission.InformativenessMinimumLevel = "Elegant.Ui.ComboBoxInformativenessLevel:ComboBoxWithImageAndLabel";
      this.EditingPermission.Name = "EditingPermission";
      this.EditingPermission.Size = new System.Drawing.Size(158, 24);
      this.EditingPermission.Sorted = false;
      this.EditingPermission.TabIndex = 5;
      this.EditingPermission.Text = "Not allowed";
      this.EditingPermission.TextEditorWidth = 99;
      this.EditingPermission.Items.AddRange(editingPermissions);
      this.EditingPermission.SelectedIndex = 0;
      // 
      // DenyAnyAccess
      // 
      this.DenyAnyAccess.Id = "7125b609-700d-448c-9299-82166da91142";
      this.DenyAnyAccess.Click += new System.EventHandler(this.DenyAnyAccess_Click);
      this.DenyAnyAccess.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
      this.DenyAnyAccess.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
      this.DenyAnyAccess.Location = new System.Drawing.Point(145, 2);
      this.DenyAnyAccess.Name = "DenyAnyAccess";
      this.DenyAnyAccess.Size = new System.Drawing.Size(146, 24);
      this.DenyAnyAccess.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.DisableAllPermissions16)});
      this.DenyAnyAccess.TabIndex = 4;
      this.DenyAnyAccess.Text = "Deny Any Access";
      // 
      // EnableFullAccess
      // 
      this.EnableFullAccess.Id = "e516fa47-8f94-45c0-b906-d9854d060e8f";
      this.EnableFullAccess.Click += new System.EventHandler(this.EnableAllAccess_Click);
      this.EnableFullAccess.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
      this.EnableFullAccess.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
      this.EnableFullAccess.Location = new System.Drawing.Point(145, 26);
      this.EnableFullAccess.Name = "EnableAllPermissions";
      this.EnableFullAccess.Size = new System.Drawing.Size(143, 24);
      this.EnableFullAccess.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.EnableAllPermissions16)});
      this.EnableFullAccess.TabIndex = 5;
      this.EnableFullAccess.Text = "Enable Full Access";
      ((System.ComponentModel.ISupportInitialize)this.PermissionsGroup).EndInit();
      this.PermissionsGroup.ResumeLayout(false);
      this.PermissionsGroup.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
