/*
 * Holds an unlock code request; ActiveLicenseModel holds an account number and an email.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class UnlockCodeModel
    {
        public string UnlockCode { get; set; }
    }

    public class ActiveLicenseModel
    {
        public string AccountNumber { get; set; }

        public string Email { get; set; }
    }
}
