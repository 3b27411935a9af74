using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;

namespace RalmeVia.Module.PRPay22.Infrastructure.Helpers
{
    public static class InformativeTypeExtensions
    {
        /// <summary>
        /// The informative type a report name stands for ("I480_6A" is I480_6A); an unknown name
        /// gives All, as QueryHelper.GetInformativeType does.
        /// </summary>
        public static InformativeType GetInformativeType(this string informativeType)
        {
            return QueryHelper.GetInformativeType(informativeType);
        }
    }
}
