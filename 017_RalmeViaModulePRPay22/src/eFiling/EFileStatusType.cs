namespace RalmeVia.Module.PRPay22.eFiling
{
    /// <summary>
    /// The e-file states an e-file status projection names (EfileStatusIndex.EFileProjection reads
    /// them by name; the status text of a form unknown to the service maps to Never_Queued).
    /// </summary>
    public enum EFileStatusType
    {
        Never_Queued,
        Queued,
        Sent,
        InProcess,
        Completed
    }
}
