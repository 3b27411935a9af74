namespace RalmeVia.Module.PRPay17.Data.Enums
{
    public enum ApplyToNextReturnOrReimburse
    {
        NA,
        ApplyToNextReturn,
        Reimburse
    }
}
