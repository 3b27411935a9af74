/*
 * Groups one withholding return into header values and three nested parts, in three forms: a
 * decimal form for creation, a reduced form for editing and a view form. Each constructor creates
 * all three parts, so on a fresh instance members such as Part1.Total or Part3.ItemizedTaxWithheld
 * can be reached without null checks. A caller or deserializer that assigns null to a part removes
 * that guarantee.
 */
using RalmeVia.Module.PRPay22.Models.Month;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_30NewModel
    {
        public I480_30NewModel()
        {
            Part1 = new I480_30Part1Model();
            Part2 = new I480_30Part2Model();
            Part3 = new I480_30Part3Model();
        }

        public string Id { get; set; }
        public decimal ProfesionalAndAdvisorAct48 { get; set; }
        public decimal DividendsPercent { get; set; }
        public decimal RoyaltiesPercent { get; set; }

        public string CompanyId { get; set; }
        public string TotalCount { get; set; }

        public I480_30Part1Model Part1 { get; set; }
        public I480_30Part2Model Part2 { get; set; }
        public I480_30Part3Model Part3 { get; set; }
    }

    /// <summary>
    /// Has no Id, TotalCount, DividendsPercent or RoyaltiesPercent, so an edit cannot change those
    /// values through this class.
    /// </summary>
    public class I480_30EditModel
    {
        public I480_30EditModel()
        {
            Part1 = new I480_30Part1Model();
            Part2 = new I480_30Part2Model();
            Part3 = new I480_30Part3Model();
        }

        public string CompanyId { get; set; }
        public decimal ProfesionalAndAdvisorAct48 { get; set; }

        public I480_30Part1Model Part1 { get; set; }
        public I480_30Part2Model Part2 { get; set; }
        public I480_30Part3Model Part3 { get; set; }
    }

    /// <summary>
    /// ProfesionalAndAdvisorAct48 becomes a string here, while DividendsPercent and
    /// RoyaltiesPercent stay decimal. Only the first of these needs a text conversion when values
    /// are copied from the new model.
    /// </summary>
    public class I480_30ViewModel
    {
        public string Id { get; set; }

        public I480_30ViewModel()
        {
            Part1 = new I480_30Part1ViewModel();
            Part2 = new I480_30Part2ViewModel();
            Part3 = new I480_30Part3ViewModel();
        }

        public string CompanyId { get; set; }
        public string TotalCount { get; set; }
        public string ProfesionalAndAdvisorAct48 { get; set; }
        public decimal DividendsPercent { get; set; }
        public decimal RoyaltiesPercent { get; set; }

        public I480_30Part1ViewModel Part1 { get; set; }
        public I480_30Part2ViewModel Part2 { get; set; }
        public I480_30Part3ViewModel Part3 { get; set; }
    }
}
