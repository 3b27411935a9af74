namespace RalmeVia.Module.PRPay22.Models.Reports
{
    /// <summary>
    /// The state of one report slot in the reports overview; sent to the client by name.
    /// </summary>
    public enum ReportStatus
    {
        NoWorkDone,
        SomeWorkDone,
        Submitted,
        EFileInProcess,
        EFileRejected,
        Void
    }
}
