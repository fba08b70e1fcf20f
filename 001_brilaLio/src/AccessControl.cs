namespace brilaLio
{
    /// <summary>
    /// Values are written out explicitly, so the numbers stay fixed if members are reordered.
    /// </summary>
    public enum AccessControl
    {
        Private = 0,

        Share = 1,

        Public = 2
    }
}// end of namespace
