/*
 * Gives each new EditingPermission the next id from a counter shared by the whole class, so ids
 * follow construction order; ToString shows the description.
 */
namespace brilaLio
{
    internal class EditingPermission
    {
        public EditingPermissionId Id;
        private string Description;
        private static EditingPermissionId CurrentId;

        public EditingPermission(string description)
        {
            this.Id = CurrentId;
            CurrentId ++; 
            this.Description = description;
        }

        public override string ToString()
        {
            return this.Description;
        }
    }
}
