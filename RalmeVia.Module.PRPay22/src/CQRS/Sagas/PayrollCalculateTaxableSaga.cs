/*
 * Builds the taxable section of a payroll. It copies wages, tips, commissions, allowances and
 * other, and rounds this payroll's sum plus the caller's year-to-date and full-year totals to the
 * configured decimals. Subtracting this payroll's rounded total from each year figure gives the
 * subtotals, which are the taxable pay from the other payrolls in that span.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Payroll;
using RalmeVia.Utils.Extensions;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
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
            var results = new PayrollTaxableModel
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
            // With a full-year figure of 24,000 and a Total of 2,000, SubTotalYear is 22,000; the
            // year-to-date subtotal is derived the same way.
            results.SubTotalYearToDate = results.TotalYearToDate - results.Total;
            results.SubTotalYear = results.TotalYear - results.Total;
            return results;
        }
    }
}
