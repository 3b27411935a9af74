namespace RalmeVia.Module.PRPay17.Data.Enums
{
    public enum AccountType
    {
        Checking,
        Savings
    }
}
