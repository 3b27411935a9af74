namespace RalmeVia.Module.PRPay17.Data.Enums
{
    public enum ChauffeurType
    {
        None,
        Chauffeur,
        SelfEmployed
    }
}
