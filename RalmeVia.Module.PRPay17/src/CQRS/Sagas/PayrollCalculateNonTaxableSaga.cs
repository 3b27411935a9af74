/*
 * Builds the non-taxable section of a payroll view. Each non-taxable line is copied from the
 * payroll, while the total, year-to-date and full-year figures are rounded to the application's
 * NumberRoundDecimals. The subtotals are derived from those rounded values by taking out this
 * payroll's own total.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollCalculateNonTaxableSaga : ISaga
    {
        public Payroll Payroll { get; set; }
        public decimal TotalYearToDate { get; set; }
        public decimal TotalYear { get; set; }
        public Application Application { get; set; }
    }

    public class
        PayrollCalculateNonTaxableSagaHandler :
            SagaHandler<PayrollCalculateNonTaxableSaga, PayrollNonTaxableModel>
    {
        public override PayrollNonTaxableModel Handle(PayrollCalculateNonTaxableSaga saga)
        {
            // Individual lines are copied unrounded; only the three totals are rounded.
            var result = new PayrollNonTaxableModel
            {
                Cafeteria = saga.Payroll.NonTaxable.Cafeteria,
                CharityContribution = saga.Payroll.NonTaxable.CharityContribution,
                HealthPlan = saga.Payroll.NonTaxable.HealthPlan,
                N401Income = saga.Payroll.NonTaxable.N401Income,
                Other = saga.Payroll.NonTaxable.Other,
                OtherRetirement = saga.Payroll.NonTaxable.OtherRetirement,
                Reimbursement = saga.Payroll.NonTaxable.Reimbursement,
                SavingProgram = saga.Payroll.NonTaxable.SavingProgram,
                Total = saga.Payroll.NonTaxable.Sum().RoundAway(saga.Application.SystemSetup.NumberRoundDecimals),
                TotalYearToDate = saga.TotalYearToDate.RoundAway(saga.Application.SystemSetup.NumberRoundDecimals),
                TotalYear = saga.TotalYear.RoundAway(saga.Application.SystemSetup.NumberRoundDecimals)
            };
            // The year-to-date total includes the current payroll, so subtracting it leaves the
            // earlier ones; for example, 1200 to date with 200 now gives 1000.
            result.SubTotalYearToDate = result.TotalYearToDate - result.Total;
            result.SubTotalYear = result.TotalYear - result.Total;
            return result;
        }
    }
}
