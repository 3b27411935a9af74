/*
 * Ways an informative document is issued or handled for e-filing.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    public enum DocumentType
    {
        Original,
        Amended,
        Deleted,
        EFileRegenerate,
        EFileDelete,
        Blank
    }
}
