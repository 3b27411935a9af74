namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The informative return (480.x form) a payment is reported on. None means no form chosen; All stands for every form in searches and filters.
    /// </summary>
    public enum InformativeType
    {
        None,
        All,
        I480_6A,
        I480_6AB,
        I480_6B,
        I480_6B1,
        I480_6C,
        I480_6D,
        I480_6E,
        I480_6G,
        I480_6SP,
        I480_6SP2,
        I480_7,
        I480_7A,
        I480_7B,
        I480_7B1_7,
        I480_7B1_7B,
        I480_7C,
        I480_7C1,
        I480_7D,
        I480_7E,
        I480_7F,
        I480_7G,
        I480_30
    }
}
