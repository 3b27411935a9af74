using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Infrastructure.Helpers
{
    public static class CompanyExtensions
    {
        /// <summary>
        /// The name the company files under, as CompanyHelper.GetPayerName gives it.
        /// </summary>
        public static string GetPayerName(this Company company)
        {
            return CompanyHelper.GetPayerName(company);
        }
    }
}
