namespace RalmeVia.Updater.Entities
{
    /// <summary>
    /// What a patch does with one file of the installation.
    /// </summary>
    public enum ChangeType
    {
        Added,
        Deleted,
        Existing
    }
}
