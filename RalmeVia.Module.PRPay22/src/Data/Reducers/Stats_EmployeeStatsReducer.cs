/*
 * Builds a RavenDB map/reduce index that counts employees per company by category. The map turns
 * each employee into a row of 0/1 flags plus a TotalCount of 1. The reduce then groups rows by
 * CompanyId and sums each column, so a company's Result holds how many of its employees have each
 * flag. Category counts can overlap, so they need not add up to TotalCount.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    /// <summary>
    /// Result is the shape that queries on this index read back, and its property names must match
    /// the fields that both Map and Reduce emit.
    /// </summary>
    public class Stats_EmployeeStatsReducer : AbstractIndexCreationTask<Employee, Stats_EmployeeStatsReducer.Result>
    {
        public class Result
        {
            public string CompanyId { get; set; }
            public int RegularCount { get; set; }
            public int AgriculturalCount { get; set; }
            public int HouseholdCount { get; set; }
            public int ShareholderCount { get; set; }
            public int ChauffeurCount { get; set; }
            public int ExemptCodeACount { get; set; }
            public int ExemptCodeBCount { get; set; }
            public int ExemptCodeCCount { get; set; }
            public int ExemptCodeDCount { get; set; }
            public int ExemptCodeECount { get; set; }
            public int TotalCount { get; set; }
        }

        public Stats_EmployeeStatsReducer()
        {
            // Each exempt-code column checks W2PR and ExemptCode for null first, so an employee
            // without W2PR adds 0 instead of throwing. An ExemptCode containing both "A" and "B"
            // adds 1 to each of those columns.
            Map = employees => employees.Select(employee => new
            {
                CompanyId = employee.CompanyId,
                RegularCount = employee.IsRegular ? 1 : 0,
                AgriculturalCount = employee.IsAgricultural ? 1 : 0,
                HouseholdCount = employee.IsHousehold ? 1 : 0,
                ShareholderCount = employee.IsShareholder ? 1 : 0,
                ChauffeurCount = employee.IsChauffeur ? 1 : 0,
                ExemptCodeACount = (employee.W2PR != null && employee.W2PR.ExemptCode != null && employee.W2PR.ExemptCode.Contains("A")) ? 1 : 0,
                ExemptCodeBCount = (employee.W2PR != null && employee.W2PR.ExemptCode != null && employee.W2PR.ExemptCode.Contains("B")) ? 1 : 0,
                ExemptCodeCCount = (employee.W2PR != null && employee.W2PR.ExemptCode != null && employee.W2PR.ExemptCode.Contains("C")) ? 1 : 0,
                ExemptCodeDCount = (employee.W2PR != null && employee.W2PR.ExemptCode != null && employee.W2PR.ExemptCode.Contains("D")) ? 1 : 0,
                ExemptCodeECount = (employee.W2PR != null && employee.W2PR.ExemptCode != null && employee.W2PR.ExemptCode.Contains("E")) ? 1 : 0,
                TotalCount = 1
            });

            // RavenDB may feed Reduce its own output again, so Reduce emits the same fields as Map
            // and only sums them. Summing stays correct when partial results are re-reduced: two
            // batches of 3 and 2 employees give TotalCount 5.
            Reduce = results => from r in results
                        group r by new { r.CompanyId } into g
                        select new
                        {
                        CompanyId = g.Key.CompanyId,
                        RegularCount = g.Sum(s => s.RegularCount),
                        AgriculturalCount = g.Sum(s => s.AgriculturalCount),
                        HouseholdCount = g.Sum(s => s.HouseholdCount),
                        ShareholderCount = g.Sum(s => s.ShareholderCount),
                        ChauffeurCount = g.Sum(s => s.ChauffeurCount),
                        ExemptCodeACount = g.Sum(s => s.ExemptCodeACount),
                        ExemptCodeBCount = g.Sum(s => s.ExemptCodeBCount),
                        ExemptCodeCCount = g.Sum(s => s.ExemptCodeCCount),
                        ExemptCodeDCount = g.Sum(s => s.ExemptCodeDCount),
                        ExemptCodeECount = g.Sum(s => s.ExemptCodeECount),
                        TotalCount = g.Sum(s => s.TotalCount)
                        };
        }
    }

}
