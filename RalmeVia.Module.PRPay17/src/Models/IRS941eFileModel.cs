/*
 * Bundles the inputs for e-filing a 941 return: the IRS941 entity, the related _941PRId and
 * _941PRAmount, the filer category, bank and company details, and preparer data. Its preparer and
 * PIN types match the 940 ones field for field but are separate classes, so a value of one cannot
 * be passed where the other is expected.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.CommonObjects;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS941eFileModel
    {
        public string _941PRId { get; set; }
        public decimal _941PRAmount { get; set; }
        public eFilerCategory efilerCategory { get; set; }
        public BankInfoModel BankInfo { get; set; }
        public CompanyInformationModel CompanyInformation { get; set; }
        public Preparer941PRModel Preparer { get; set; }
        public IRS941 IRS941 { get; set; }
    }
    public class Preparer941PRModel
    {
        public bool IncludePreparerInfo { get; set; }
        public AddressModel Address { get; set; }
        public string CompanyName { get; set; }
        public string NameControl { get; set; }
        public string EIN { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }

        public Preparer941PRPINSModel PINs { get; set; }
    }

    public class Preparer941PRPINSModel
    {
        public string PTIN { get; set; }
        public string EFIN { get; set; }
        public string _94xPIN { get; set; }
        public string NameControl { get; set; }
    }
}
