/*
 * Gives each new PrintingPermission the next id from a counter shared by the whole class, so ids
 * follow construction order; ToString shows the description.
 */
namespace brilaLio
{
    internal class PrintingPermission
    {
        public PrintingPermissionId Id;
        private string Description;
        private static PrintingPermissionId CurrentId;

        public PrintingPermission(string description)
        {
            Id = CurrentId;
            CurrentId ++; 
            Description = description;
        }

        public override string ToString()
        {
            return Description;
        }
    }
}
