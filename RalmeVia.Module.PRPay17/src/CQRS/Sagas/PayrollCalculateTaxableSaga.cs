/*
 * Builds the taxable section of a payroll view. The payroll's wage, commission, tips, allowance
 * and other amounts are copied unrounded, while the total, year-to-date and full-year figures are
 * rounded to NumberRoundDecimals.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollCalculateTaxableSaga : ISaga
    {
        public Payroll Payroll { get; set; }
        public decimal TotalYearToDate { get; set; }
        public decimal TotalYear { get; set; }
        public Application Application { get; set; }
    }

    public class PayrollCalculateTaxableSagaHandler : SagaHandler<PayrollCalculateTaxableSaga, PayrollTaxableModel>
    {
        public override PayrollTaxableModel Handle(PayrollCalculateTaxableSaga saga)
        {
            var result = new PayrollTaxableModel
            {
                Allowances = saga.Payroll.Taxable.Allowances,
                Commissions = saga.Payroll.Taxable.Commissions,
                Other = saga.Payroll.Taxable.Other,
                Tips = saga.Payroll.Taxable.Tips,
                Wages = saga.Payroll.Taxable.Wages,
                Total = saga.Payroll.Taxable.Sum().RoundAway(saga.Application.SystemSetup.NumberRoundDecimals),
                TotalYearToDate = saga.TotalYearToDate.RoundAway(saga.Application.SystemSetup.NumberRoundDecimals),
                TotalYear = saga.TotalYear.RoundAway(saga.Application.SystemSetup.NumberRoundDecimals)
            };
            // The year-to-date figure includes this payroll, so the subtotal is the taxable pay of
            // earlier payrolls; for example, 5000 to date with 1000 now leaves 4000.
            result.SubTotalYearToDate = result.TotalYearToDate - result.Total;
            result.SubTotalYear = result.TotalYear - result.Total;
            return result;
        }
    }
}
