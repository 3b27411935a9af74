namespace RalmeVia.Module.PRPay17.Data.Entities.Informatives
{
    public enum DocumentType
    {
        Original,
        Amended,
        Deleted
    }
}
