/*
 * Plain data holders for payroll statistics. PrPayStats carries one application's identifier, a
 * preparer count and a list of per-company PrPayCompanyStats entries, and each entry holds only
 * counts and one flag. Neither class computes or checks anything, so no total is derived from its
 * parts, and nothing ties EmployeeCount to the per-category employee counts.
 */
using System.Collections.Generic;

namespace BrataLorServer.Models.V1.Entities
{
    public class PrPayCompanyStats
    {
        public string CompanyId { get; set; }
        /// <summary>
        /// False whenever a sender omits it, because bool fields default to false.
        /// </summary>
        public bool UsingQuarterLockFeature { get; set; }
        public int EmployeeCount { get; set; }
        public int EmployeeRegularCount { get; set; }
        public int EmployeeAgriculturalCount { get; set; }
        public int EmployeeHouseholdCount { get; set; }
        public int EmployeeShareholderCount { get; set; }
        public int EmployeeChauffeurCount { get; set; }
        public int EmployeeExemptSalaryACount { get; set; }
        public int EmployeeExemptSalaryBCount { get; set; }
        public int EmployeeExemptSalaryCCount { get; set; }
        public int EmployeeExemptSalaryDCount { get; set; }
        public int EmployeeExemptSalaryECount { get; set; }
        public int ContractorCount { get; set; }
        public int Payment6ABCount { get; set; }
        public int Payment6CCount { get; set; }
        public int Payment6DCount { get; set; }
        public int Payment7Count { get; set; }
        public int Payment7ACount { get; set; }
        public int Payment7BCount { get; set; }
        public int Payment7CCount { get; set; }
        public int Payment7DCount { get; set; }
        public int PayrollCount { get; set; }
        public int Total940Count { get; set; }
        public int Total941Count { get; set; }
        public int Total941XCount { get; set; }
        public int Total943Count { get; set; }
        public int Total943XCount { get; set; }
        public int Total944Count { get; set; }
        public int Total944XCount { get; set; }
    }
    
    public class PrPayStats
    {
        public string ApplicationId { get; set; }
        /// <summary>
        /// Null unless a caller assigns a list, since there is no initializer, so readers must
        /// handle a missing list as well as an empty one.
        /// </summary>
        public List<PrPayCompanyStats> CompanyStats { get; set; }
        public int PreparerCount { get; set; }
    }
}
