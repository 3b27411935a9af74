namespace RalmeVia.Module.PRPay22
{
    /// <summary>
    /// The contexts the module reaches the server through. Server is the module name the server
    /// core registers its document store under: the core module has no name.
    /// </summary>
    public static class ContextLogger
    {
        public const string Server = "";
    }
}
