/*
 * Choice for a return's outcome. NA is zero and the default.
 */
namespace RalmeVia.Module.PRPay22.Data.Enums
{
    public enum ApplyToNextReturnOrReimburse
    {
        NA,
        ApplyToNextReturn,
        Reimburse
    }
}
