/*
 * Groups what an electronic filing of a quarterly return carries: an id and amount, the filer
 * category, bank and company details, a preparer block and the stored IRS941 entity.
 * Preparer941PRModel nests a Preparer941PRPINSModel for its identifier numbers.
 * SaveNameControlModel wraps a single name-control string.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS941
{
    public class IRS941eFileModel
    {
        /// <summary>
        /// The leading underscore is needed because a C# identifier cannot start with a digit.
        /// </summary>
        public string _941PRId { get; set; }
        public decimal _941PRAmount { get; set; }
        public eFilerCategory efilerCategory { get; set; }
        public BankInfoModel BankInfo { get; set; }
        public CompanyInformationModel CompanyInformation { get; set; }
        public Preparer941PRModel Preparer { get; set; }
        public RalmeVia.Module.PRPay22.Data.Entities.IRS941 IRS941 { get; set; }
    }

    public class Preparer941PRModel
    {
        public bool DontIncludePreparerInfo { get; set; }
        public AddressModel Address { get; set; }
        public string CompanyName { get; set; }
        public string NameControl { get; set; }
        public string EIN { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// This stays null until assigned, as do Address and every other reference member in these
        /// classes.
        /// </summary>
        public Preparer941PRPINSModel PINs { get; set; }
    }

    public class Preparer941PRPINSModel
    {
        public string PTIN { get; set; }
        public string EFIN { get; set; }
        public string _94xPIN { get; set; }
        public string NameControl { get; set; }
    }

    /// <summary>
    /// With no access modifier this class is internal to its assembly.
    /// </summary>
    class SaveNameControlModel
    {
        public string NameControl { get; set; }
    }
}
