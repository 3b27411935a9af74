namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The change in the employer's condition reported on the SINOT form.
    /// </summary>
    public enum ChangeInEmployerConditionType
    {
        Other
    }
}
