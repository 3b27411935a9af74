/*
 * Groups what an e-file submission for a 940 return needs: the IRS940 entity, the related id and
 * amount, the filer category, bank and company details, and preparer data. Preparer940PRModel
 * nests a separate PINs object, so the preparer's identifiers travel together and can be left null
 * as one unit.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.CommonObjects;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS940eFileModel
    {
        public string _940PRId { get; set; }
        public decimal _940PRAmount { get; set; }
        public eFilerCategory efilerCategory { get; set; }
        public BankInfoModel BankInfo { get; set; }
        public CompanyInformationModel CompanyInformation { get; set; }
        public Preparer940PRModel Preparer { get; set; }
        public IRS940 IRS940 { get; set; }
    }

    public class Preparer940PRModel
    {
        /// <summary>
        /// IncludePreparerInfo is a separate flag; the preparer fields can still be set while it is
        /// false.
        /// </summary>
        public bool IncludePreparerInfo { get; set; }
        public AddressModel Address { get; set; }
        public string CompanyName { get; set; }
        public string NameControl { get; set; }
        public string EIN { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }

        public Preparer940PRPINSModel PINs { get; set; }
    }

    public class Preparer940PRPINSModel
    {
        public string PTIN { get; set; }
        public string EFIN { get; set; }
        public string _94xPIN { get; set; }
        public string NameControl { get; set; }
    }
}
