/*
 * Top-level 943 return linking a company and year to its company information, numeric form and
 * IRS943A data, plus submission and recalculation flags. The constructor creates
 * CompanyInformation and Form, while IRS943A starts null.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class IRS943Model
    {
        public string Id { get; set; }

        public IRS943Model()
        {
            this.CompanyInformation = new IRS943CompanyInfoModel();
            this.Form = new IRS943FormModel();
        }

        public string CompanyId { get; set; }
        public int Year { get; set; }
        public IRS943CompanyInfoModel CompanyInformation { get; set; }
        public IRS943FormModel Form { get; set; }
        public IRS943AFormModel IRS943A { get; set; }
        public bool IsFinalReturn { get; set; }
        public bool Submitted { get; set; }

        public bool RecalculateForm { get; set; }
        public bool RecalcTaxLiability { get; set; }
    }
}
