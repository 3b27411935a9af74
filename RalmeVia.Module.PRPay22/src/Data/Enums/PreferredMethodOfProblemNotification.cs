namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// How the IRS notifies a PIN registrant of problems.
    /// </summary>
    public enum PreferredMethodOfProblemNotification
    {
        USPostalServices
    }
}
