/*
 * Assembles the deduction figures for one payroll. Chauffeur, other, total weeks and withholding
 * are copied unchanged from the payroll's stored deductions. Disability, Medicare, Medicare plus
 * and social security are each computed by their own saga on the bus. FICA is then derived from
 * three of those results, so it has to run after the initializer. Finally, the subtotals subtract
 * the model's Total from the rounded year figures.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    /// <summary>
    /// Input for the deductions calculation. The handler forwards most of these values to the
    /// per-deduction sagas instead of using them itself.
    /// </summary>
    public class PayrollCalculateDeductionsSaga : ISaga
    {
        public Payroll Payroll { get; set; }
        public decimal TotalYearToDate { get; set; }
        public decimal TotalYear { get; set; }
        public Application Application { get; set; }
        public bool IsRegular { get; set; }
        public bool IsAgricultural { get; set; }
        public bool IsHousehold { get; set; }
        public bool IsShareholder { get; set; }
        public bool IsChauffeur { get; set; }
        public bool IsSelfChauffeur { get; set; }
        public Company Company { get; set; }
        /// <summary>
        /// Includes the current payroll. The handler subtracts this payroll's taxable sum from it
        /// to get the year-to-date amount before the payroll.
        /// </summary>
        public decimal TotalTaxableToDate { get; set; }
        /// <summary>
        /// Passed unchanged to the Medicare and Medicare plus sagas as the taxable base.
        /// </summary>
        public decimal TotalTaxable { get; set; }
        public int TotalPayrolls { get; set; }
        /// <summary>
        /// Forwarded to every calculating saga. The Medicare handler, for example, returns the
        /// stored payroll amount when this is false instead of computing one.
        /// </summary>
        public bool CalculateDeductions { get; set; }
        /// <summary>
        /// Used only by the Medicare plus saga.
        /// </summary>
        public decimal PreviousSumationMedicarePlus { get; set; }
    }

    public class PayrollCalculateDeductionsSagaHandler : SagaHandler<PayrollCalculateDeductionsSaga, PayrollDeductionsModel>
    {

        public override PayrollDeductionsModel Handle(PayrollCalculateDeductionsSaga saga)
        {
            // SubTotalYearToDate is computed the same way for disability, Medicare plus and social
            // security. For example, 10,000 taxable to date, including 1,500 from this payroll,
            // gives a prior year-to-date of 8,500.
            var result = new PayrollDeductionsModel
                             {
                                 Chauffeur = saga.Payroll.Deductions.Chauffeur,
                                 Disability = Bus.Execute<decimal>(new PayrollCalculateDisabilitySaga
                                                                       {
                                                                           Application = saga.Application,
                                                                           Payroll = saga.Payroll,
                                                                           SubTotalYearToDate = saga.TotalTaxableToDate - saga.Payroll.Taxable.Sum(),
                                                                           IsRegular = saga.IsRegular,
                                                                           IsSelfChauffeur = saga.IsSelfChauffeur,
                                                                           Company = saga.Company,
                                                                           TotalPayrolls = saga.TotalPayrolls,
                                                                           CalculateDeductions = saga.CalculateDeductions
                                                                       }),
                                 Medicare = Bus.Execute<decimal>(new PayrollCalculateMedicareSaga
                                 {
                                     Application = saga.Application,
                                     Payroll = saga.Payroll,
                                     TotalTaxable = saga.TotalTaxable,
                                     CalculateDeductions = saga.CalculateDeductions
                                 }),
                                     MedicarePlus = Bus.Execute<decimal>(new PayrollCalculateMedicarePlusSaga
                                {
                                    Application = saga.Application,
                                    Payroll = saga.Payroll,
                                    TotalTaxable = saga.TotalTaxable,
                                    SubTotalYearToDate = saga.TotalTaxableToDate - saga.Payroll.Taxable.Sum(),
                                    CalculateDeductions = saga.CalculateDeductions,
                                    PreviousSumationMedicarePlus = saga.PreviousSumationMedicarePlus
                                }),
                Other = saga.Payroll.Deductions.Other,
                SocialSecurity = Bus.Execute<decimal>(new PayrollCalculateSocialSecuritySaga
                                                             {
                                                                 Application = saga.Application,
                                                                 Payroll = saga.Payroll,
                                                                 SubTotalYearToDate = saga.TotalTaxableToDate - saga.Payroll.Taxable.Sum(),
                                                                 CalculateDeductions = saga.CalculateDeductions
                                                             }),
                                 TotalWeeks = saga.Payroll.Deductions.TotalWeeks,
                                 Withholding = saga.Payroll.Deductions.Withholding,
                                 TotalYearToDate = saga.TotalYearToDate.RoundAway(saga.Application.SystemSetup.NumberRoundDecimals),
                                 TotalYear = saga.TotalYear.RoundAway(saga.Application.SystemSetup.NumberRoundDecimals)
            };

            // Must run after the initializer, because it reads the Medicare, social security and
            // Medicare plus values already stored on the result.
            result.FICA = Bus.Execute<decimal>(new PayrollCalculateFICASaga { Application = saga.Application, Medicare = result.Medicare, SocialSecurity = result.SocialSecurity ,MedicarePlus = result.MedicarePlus});

            // TotalYearToDate and TotalYear were rounded in the initializer, so both subtotals
            // start from the rounded figures.
            result.SubTotalYearToDate = result.TotalYearToDate - result.Total;
            result.SubTotalYear = result.TotalYear - result.Total;
           
            return result;
        }
    }
}
