/*
 * Builds the non-taxable section of a payroll by copying its line items and adding three rounded
 * totals: this payroll's own sum, and the year-to-date and whole-year amounts supplied by the
 * caller. The two subtotals then remove this payroll from those year figures, leaving what other
 * payrolls contributed.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Payroll;
using RalmeVia.Utils.Extensions;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class PayrollCalculateNonTaxableSaga : ISaga
    {
	    public Payroll Payroll { get; set; }
        public decimal TotalYearToDate { get; set; }
        public decimal TotalYear { get; set; }
	    public Application Application { get; set; }
    }

    public class PayrollCalculateNonTaxableSagaHandler : SagaHandler<PayrollCalculateNonTaxableSaga, PayrollNonTaxableModel>
    {
        public override PayrollNonTaxableModel Handle(PayrollCalculateNonTaxableSaga saga)
        {
	        var results = new PayrollNonTaxableModel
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
            // Subtracts the already-rounded Total, so rounding happens before the difference is
            // taken. For example, a year-to-date of 5,000.00 and a Total of 800.00 give 4,200.00.
            results.SubTotalYearToDate = results.TotalYearToDate - results.Total;
            results.SubTotalYear = results.TotalYear - results.Total;
            return results;
        }
    }
}
