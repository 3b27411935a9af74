/*
 * Mirrors Hacienda499R1BModel field for field, except that Part3 uses
 * Hacienda499R1BPart3ViewModel. The constructor creates the company information, parts 1 and 2 and
 * part 3, so none is null after construction.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

    public class Hacienda499R1BViewModel
    {
        public Hacienda499R1BViewModel()
        {
            CompanyInformation = new Hacienda499R1BCompanyInfoModel();
            Part1and2 = new Hacienda499R1BPart1_2Model();
            Part3 = new Hacienda499R1BPart3ViewModel();
        }

        public string Id { get; set; }

        public string CompanyId { get; set; }

        public int Quarter { get; set; }

        public DateTime? QuarterStart { get; set; }

        public DateTime? QuarterEnd { get; set; }

        public int Year { get; set; }

        public Hacienda499R1BCompanyInfoModel CompanyInformation { get; set; }

        public Hacienda499R1BPart1_2Model Part1and2 { get; set; }

        public Hacienda499R1BPart3ViewModel Part3 { get; set; }

        public bool IsLocked { get; set; }

        public bool Submitted { get; set; }
    }
}
