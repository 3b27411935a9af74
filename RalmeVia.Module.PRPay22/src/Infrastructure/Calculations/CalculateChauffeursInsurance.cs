/*
 * Builds one quarter's chauffeur insurance report from payroll and employee records. GetDetail
 * works out the quarter dates and picks one employee for the report header. It totals the weeks
 * paid, prices each week at 0.8 and subtracts any credit-memo excess. It then adds one detail row
 * per employee from the list overload of GetChauffeursInsuranceDetails, and a self-employed row
 * from the single-employee overload. When the model has no credit memo, its excess and receipt
 * fields are cleared in place, so the caller's model is changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.ChauffeursInsurance;
using RalmeVia.Utils.Helpers;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public static class CalculateChauffeursInsurance
    {

        public static ChauffeursInsurance GetDetail(IEnumerable<Payroll> payrolls, IEnumerable<Employee> employees,
            ChauffeursInsuranceModel model, Application app)
        {
            // A non-null but empty payroll set returns only the company, quarter and year, with no
            // totals or rows.
            if (payrolls != null && !payrolls.Any())
                return new ChauffeursInsurance
                {
                    CompanyId = model.CompanyId,
                    Quarter = model.Quarter,
                    Year = model.Year
                };

            // Uses the model's quarter with the application's year; element 0 is the quarter start
            // and element 1 the quarter end.
            var quarter = DatesUtil.GetQuarterStartEndDates(model.Quarter, app.Year);

            var qtrStart = quarter[0];
            var qtrEnd = quarter[1];

            // Fallback header employee: the first employee in input order whose chauffeur type is
            // not self-employed, including employees with no type set.
            var fallbackEmp = (
                from c in employees
                where c.Chauffeur.TypeId != (int)ChauffeurType.SelfEmployed || c.Chauffeur.TypeId == null
                select c).FirstOrDefault();
            // Ordered by SSN descending, so FirstOrDefault below yields the self-employed
            // chauffeur with the highest SSN. The query is deferred and runs again on each
            // FirstOrDefault call.
            var selfEmp = (from c in employees where c.Chauffeur.TypeId == (int)ChauffeurType.SelfEmployed orderby c.SSN descending select c);
            var selfEmpIds = selfEmp.Select(a => a.Id).ToArray();

            var employeePayrolls = GetChauffeursInsuranceDetails(payrolls, employees);

            // Payrolls are first narrowed to all self-employed ids. The single-employee overload
            // then counts weeks only for the first self-employed employee's Id.
            var selfEmpDetail = selfEmp.FirstOrDefault() == null
                ? null
                : GetChauffeursInsuranceDetails(payrolls.Where(x => x.EmployeeId.In<string>(selfEmpIds)),
                    selfEmp.FirstOrDefault());

            // A self-employed chauffeur takes precedence for the header fields; the fallback is
            // used only when there is none.
            var emp = selfEmp.FirstOrDefault() ?? fallbackEmp;

            // Every payroll's weeks count here, not just those of employees with detail rows. For
            // example, 13 weeks gives 10.4 and 17 weeks gives 13.6, rounded to the configured
            // decimals with midpoints away from zero.
            var total = decimal.Round(payrolls.Sum(x => x.Deductions.TotalWeeks) * 0.8M,
                app.SystemSetup.NumberRoundDecimals, MidpointRounding.AwayFromZero);

            // Without a credit memo the excess is zeroed, so the payment equals the total. The
            // receipt is blanked so no stale credit data is echoed back in the result.
            if (!model.HaveCreditMemo)
            {
                model.ExcessPaid = decimal.Zero;
                model.ReceiptNumber = string.Empty;
            }

            // For example, a total of 10.40 with 3.00 excess paid gives 7.40. The result goes
            // negative when the excess exceeds the total.
            var taxPayment = total - model.ExcessPaid;

            // Year is parsed from the application's string year, so a non-numeric year throws
            // FormatException here.
            return new ChauffeursInsurance
            {
                Id = model.Id,
                Quarter = model.Quarter,
                QuarterStart = qtrStart.ToString("MM/dd/yyyy"),
                QuarterEnd = qtrEnd.ToString("MM/dd/yyyy"),
                Year = int.Parse(app.Year),
                CompanyId = model.CompanyId,
                CompanyName = model.CompanyInformation.CompanyName,
                EIN = model.CompanyInformation.EIN,
                CompanyInformation = Mapper.Map<ChauffeursInsuranceCompanyInfo>(model.CompanyInformation),
                ChauffeurTypeId = emp.Chauffeur.TypeId ?? (int)ChauffeurType.Chauffeur,
                EmployeeName = $"{emp.FirstName} {emp.MiddleName} {emp.LastName} {emp.SecondLastName}",
                LicenseNumber = emp.Chauffeur.LicenseNo,
                LicensePlate = emp.Chauffeur.LicensePlate,
                Marbete = emp.Chauffeur.Marbete,
                PaiDateSticker = emp.Chauffeur.PaidSticker,
                TotalWeeksPaid = payrolls.Sum(x => x.Deductions.TotalWeeks),
                TotalTaxDue = total,
                PaymentAmount = taxPayment,
                IsSelfEmployed = emp.Chauffeur.TypeId == (int)ChauffeurType.SelfEmployed ? true : false,
                SelfEmployeeInfo = selfEmpDetail,
                Details = employeePayrolls,
                Submitted = model.Submitted,
                HaveCreditMemo = model.HaveCreditMemo,
                ExcessPaid = model.ExcessPaid,
                ReceiptNumber = model.ReceiptNumber
            };
        }

        /// <summary>
        /// Returns one row per distinct employee Id, using the first employee record with that Id.
        /// Each row sums that employee's payrolls with positive weeks. Employees with no such weeks
        /// are dropped, and rows are sorted by SSN. Each `into a` wraps the previous anonymous
        /// value, which is why the employee is reached as a.a.a.emp.
        /// </summary>
        static List<ChauffeursInsuranceDetail> GetChauffeursInsuranceDetails(IEnumerable<Payroll> payrolls,
            IEnumerable<Employee> employees)
        {
            return (
                                  from s in employees.Select(x => x.Id).Distinct().ToArray()
                                  select
                                      new { id = s, emp = employees.FirstOrDefault(x => x.Id == s) }
                                  into a
                                  select new
                                         {
                                             a,
                                             empPayrolls = payrolls.Where(y => object.Equals(y.EmployeeId, a.id) &&
                                                                               y.Deductions.TotalWeeks > 0)
                                                 .OrderBy(z => z.PayDate)
                                         } into a
                                  select new
                                         {
                                             a,
                                             chfWeeks = a.empPayrolls.Sum(c => (c.Deductions != null ? c.Deductions.TotalWeeks : 0))
                                         } into a
                                  where a.chfWeeks > 0
                                  select new ChauffeursInsuranceDetail
                                         {
                                             SSN = a.a.a.emp.SSN,
                                             LastName = a.a.a.emp.LastName,
                                             SecondLastName = a.a.a.emp.SecondLastName,
                                             FirstName = a.a.a.emp.FirstName,
                                             MiddleName = a.a.a.emp.MiddleName,
                                             EmployeeName = $"{a.a.a.emp.LastName} {a.a.a.emp.SecondLastName}, {a.a.a.emp.FirstName} {a.a.a.emp.MiddleName}",
                                             ChauffeurTypeId = a.a.a.emp.Chauffeur.TypeId ?? (int)ChauffeurType.Chauffeur,
                                             LicenseNumber = a.a.a.emp.Chauffeur.LicenseNo,
                                             LicensePlate = a.a.a.emp.Chauffeur.LicensePlate,
                                             Marbete = a.a.a.emp.Chauffeur.Marbete,
                                             PaiDateSticker = (a.a.a.emp.Chauffeur.PaidSticker == null ? (DateTime?)null : a.a.a.emp.Chauffeur.PaidSticker),
                                             Weeks = a.chfWeeks
                                         }).OrderBy(o => o.SSN).ToList();
        }

        /// <summary>
        /// Uses the same weeks rule as the list overload, but always returns a row, even when the
        /// employee's weeks sum to zero.
        /// </summary>
        private static ChauffeursInsuranceDetail GetChauffeursInsuranceDetails(IEnumerable<Payroll> payrolls, Employee emp)
        {
             int paidWeeks = payrolls.Where(y => object.Equals(y.EmployeeId, emp.Id) && y.Deductions.TotalWeeks>0).OrderBy(z=> z.PayDate).Sum(a => (a.Deductions != null ? a.Deductions.TotalWeeks : 0));

            ChauffeursInsuranceDetail det = new ChauffeursInsuranceDetail();
            det.SSN = emp.SSN;
            det.LastName = emp.LastName;
            det.SecondLastName = emp.SecondLastName;
            det.FirstName = emp.FirstName;
            det.MiddleName = emp.MiddleName;
            det.EmployeeName = $"{emp.LastName} {emp.SecondLastName}, {emp.FirstName} {emp.MiddleName}";
            det.ChauffeurTypeId = emp.Chauffeur.TypeId ?? (int)ChauffeurType.Chauffeur;
            det.LicenseNumber = emp.Chauffeur.LicenseNo;
            det.LicensePlate = emp.Chauffeur.LicensePlate;
            det.Marbete = emp.Chauffeur.Marbete;
            det.PaiDateSticker = (emp.Chauffeur.PaidSticker == null ? (DateTime?)null : emp.Chauffeur.PaidSticker);
            det.Weeks = paidWeeks;

            return det;
        }
    }
}
