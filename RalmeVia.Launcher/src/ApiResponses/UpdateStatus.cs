namespace RalmeVia.Launcher.ApiResponses
{
    /// <summary>
    /// The launcher's copy of the updater's enum; the updater sends it as a number, so the members
    /// must stay in the updater's order.
    /// </summary>
    public enum UpdateStatus { Ready, SameVersion, Error }
}
