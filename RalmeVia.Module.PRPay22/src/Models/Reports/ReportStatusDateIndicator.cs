namespace RalmeVia.Module.PRPay22.Models.Reports
{
    /// <summary>
    /// Where today falls against a report slot's due date; Normal once the report is submitted.
    /// Sent to the client by name.
    /// </summary>
    public enum ReportStatusDateIndicator
    {
        Normal,
        TooEarly,
        DueSoon,
        OverDue
    }
}
