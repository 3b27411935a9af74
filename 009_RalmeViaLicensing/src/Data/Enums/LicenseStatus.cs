namespace RalmeVia.Licensing.Data.Enums
{
     public enum LicenseStatus
    {
        Demo,
        DemoExpired,
        Licensed,
        LicensedNoValidated,
        LicensedNoValidatedWithPrinting,
        LicensedRetired,
        RequestUnlock
    }
}
