/*
 * Holds the user's PDF permission choices and converts them into the iTextSharp PdfWriter
 * permission bit mask. Two static presets describe allowing everything and allowing nothing.
 */
using iTextSharp.text.pdf;

namespace brilaLio
{
  class Permission
  {
    public bool AllowCopyContent;
    public bool AllowScreenReader;
    public PrintingPermissionId PrintingPermission;
    public EditingPermissionId EditingPermission;

    public static readonly Permission AllAllowedPermission;
    public static readonly Permission AllNotAllowedPermission;
    static Permission()
    {
      AllAllowedPermission = new Permission();
      AllAllowedPermission.AllowCopyContent = true;
      AllAllowedPermission.AllowScreenReader = true;
      AllAllowedPermission.PrintingPermission = PrintingPermissionId.HighResolution;
      AllAllowedPermission.EditingPermission = EditingPermissionId.AllExceptPageExtraction;

      AllNotAllowedPermission = new Permission();
      AllNotAllowedPermission.AllowCopyContent = false;
      AllNotAllowedPermission.AllowScreenReader = false;
      AllNotAllowedPermission.PrintingPermission = PrintingPermissionId.None;
      AllNotAllowedPermission.EditingPermission = EditingPermissionId.None;
    }

    /// <summary>
    /// Starts from 0 and ORs in one PdfWriter flag per granted right. For example, copying allowed
    /// with low-resolution printing and form filling gives AllowCopy | AllowDegradedPrinting |
    /// AllowAssembly | AllowFillIn.
    /// </summary>
    public int Permissions
    {
      get
      {
        int permissions = 0;
        if (AllowCopyContent)
        {
          permissions |= PdfWriter.AllowCopy;
        }
        if (AllowScreenReader)
        {
          permissions |= PdfWriter.AllowScreenReaders;
        }
        // High and low resolution map to different flags rather than to each other; None adds no
        // printing bit.
        switch (PrintingPermission)
        {
          case PrintingPermissionId.HighResolution:
            permissions |= PdfWriter.AllowPrinting;
            break;
          case PrintingPermissionId.LowResolution:
            permissions |= PdfWriter.AllowDegradedPrinting;
            break;
        }
        // Each editing level keeps the flags of the level below and adds one: Assembly, then
        // FillIn, then ModifyAnnotations, then ModifyContents. None adds nothing.
        switch (EditingPermission)
        {
          case EditingPermissionId.ManipulatePages:
            permissions |= PdfWriter.AllowAssembly;
            break;
          case EditingPermissionId.FillingInFormFieldsAndSigning:
            permissions |= PdfWriter.AllowAssembly | PdfWriter.AllowFillIn;
            break;
          case EditingPermissionId.FillingInFormFieldsAndSigningAndCommenting:
            permissions |= PdfWriter.AllowAssembly | PdfWriter.AllowFillIn | PdfWriter.AllowModifyAnnotations;
            break;
          case EditingPermissionId.AllExceptPageExtraction:
            permissions |= PdfWriter.AllowAssembly | PdfWriter.AllowFillIn | PdfWriter.AllowModifyAnnotations | PdfWriter.AllowModifyContents;
            break;
        }
        return permissions;
      }
    }
  }
}
