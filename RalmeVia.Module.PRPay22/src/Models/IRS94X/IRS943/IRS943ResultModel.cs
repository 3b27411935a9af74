/*
 * Result counterpart of IRS943Model that carries the string-based form and IRS943A result models
 * and has no recalculation flags. The constructor creates all three nested objects, so they are
 * non-null on a new instance.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class IRS943ResultModel
    {
        public string Id { get; set; }

        public IRS943ResultModel()
        {
            this.CompanyInformation = new IRS943CompanyInfoModel();
            this.Form = new IRS943FormResultModel();
            this.IRS943A = new IRS943AFormResultModel();
        }

        public string CompanyId { get; set; }
        public int Year { get; set; }
        public IRS943CompanyInfoModel CompanyInformation { get; set; }
        public IRS943FormResultModel Form { get; set; }
        public IRS943AFormResultModel IRS943A { get; set; }
        public bool IsFinalReturn { get; set; }
        public bool Submitted { get; set; }
    }
}
