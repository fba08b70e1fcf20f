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
    /// Combines the flags with OR, so the result is 0 when everything is denied. Each editing level
    /// contains the bits of the level below it: 1024, then 1280 = 1024|256, then 1312 = 1280|32,
    /// then 1320 = 1312|8. High resolution printing, 2052 = 2048|4, contains the low resolution
    /// bit.
    /// </summary>
    public int Permissions
    {
      get
      {
        int permissions = 0;
        if (AllowCopyContent)
        {
          permissions |= 16;
        }
        if (AllowScreenReader)
        {
          permissions |= 512;
        }
        switch (PrintingPermission)
        {
          case PrintingPermissionId.HighResolution:
            permissions |= 2052;
            break;
          case PrintingPermissionId.LowResolution:
            permissions |= 4;
            break;
        }
        switch (EditingPermission)
        {
          case EditingPermissionId.ManipulatePages:
            permissions |= 1024;
            break;
          case EditingPermissionId.FillingInFormFieldsAndSigning:
            permissions |= 1280;
            break;
          case EditingPermissionId.FillingInFormFieldsAndSigningAndCommenting:
            permissions |= 1312;
            break;
          case EditingPermissionId.AllExceptPageExtraction:
            permissions |= 1320;
            break;
        }
        return permissions;
      }
    }
  }
}
