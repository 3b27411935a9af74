/*
 * Represents one company's 499R1B return for a year and quarter. It groups company information,
 * parts 1 and 2 and part 3, with lock and submission flags. The constructor creates all three
 * sections, so none is null after construction.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

    public class Hacienda499R1BModel
    {
        public Hacienda499R1BModel()
        {
            CompanyInformation = new Hacienda499R1BCompanyInfoModel();
            Part1and2 = new Hacienda499R1BPart1_2Model();
            Part3 = new Hacienda499R1BPart3Model();
        }

        public string Id { get; set; }

        public string CompanyId { get; set; }

        public int Quarter { get; set; }

        public DateTime? QuarterStart { get; set; }

        public DateTime? QuarterEnd { get; set; }

        public int Year { get; set; }

        public Hacienda499R1BCompanyInfoModel CompanyInformation { get; set; }

        public Hacienda499R1BPart1_2Model Part1and2 { get; set; }

        public Hacienda499R1BPart3Model Part3 { get; set; }

        public bool IsLocked { get; set; }

        public bool Submitted { get; set; }
    }
}
