namespace RalmeVia.Updater.Entities
{
    /// <summary>
    /// State of an update package; sent to the launcher by number, so its copy keeps this order.
    /// Ready is the Command Center's answer when the patch can be downloaded.
    /// </summary>
    public enum UpdateStatus
    {
        Ready,
        SameVersion,
        Error
    }
}
