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
        RequestUnlock,
        // Named by the module's e-file checks beside Demo; the licensing code never sets it.
        LimitedDemo,
        // Named by the module's e-file checks beside Demo; the licensing code never sets them.
        UUID,
        Missing,
        // Named by the 941 e-file check beside Demo; the licensing code never sets it.
        Standard
    }
}
