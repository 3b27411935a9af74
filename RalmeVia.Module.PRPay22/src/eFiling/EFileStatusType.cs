namespace RalmeVia.Module.PRPay22.eFiling
{
    /// <summary>
    /// The e-file states the module names in text: the e-file status index keeps a form's status by
    /// name and reads these names back; Never_Queued is the state of a form never sent.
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
