/*
 * Builds the deductions section of a payroll. Disability, Medicare, Medicare Plus and social
 * security are each computed by their own saga on the bus. Chauffeur, other, weeks and withholding
 * are copied from the payroll as entered. FICA is then derived from the Medicare, Medicare Plus
 * and social security amounts. Year totals are rounded to the application's configured decimals,
 * and the subtotals take this payroll's own deductions total out of them.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Payroll;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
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
        public decimal TotalTaxableToDate { get; set; }
        public decimal TotalTaxable { get; set; }
        public int TotalPayrolls { get; set; }
        public bool CalculateDeductions { get; set; }
        /// <summary>
        /// Sum of Medicare Plus already deducted earlier in the same year, forwarded unchanged to
        /// the Medicare Plus calculation.
        /// </summary>
        public decimal PreviousSumationMedicarePlus { get; set; }
    }

    public class PayrollCalculateDeductionsSagaHandler : SagaHandler<PayrollCalculateDeductionsSaga, PayrollDeductionsModel>
    {
        public override PayrollDeductionsModel Handle(PayrollCalculateDeductionsSaga saga)
        {
            var result = new PayrollDeductionsModel();
            result.Chauffeur = saga.Payroll.Deductions.Chauffeur;
            // SubTotalYearToDate is the taxable pay earned earlier in the year, excluding this
            // payroll. The to-date taxable total includes the current payroll, so its taxable sum
            // is subtracted: 10,000 to date with 1,500 in this payroll gives 8,500. The same
            // expression is passed to the Medicare Plus and social security sagas.
            result.Disability = Bus.Execute<decimal>(new PayrollCalculateDisabilitySaga { Application = saga.Application, Payroll = saga.Payroll, SubTotalYearToDate = saga.TotalTaxableToDate - saga.Payroll.Taxable.Sum(), IsRegular = saga.IsRegular, IsSelfChauffeur = saga.IsSelfChauffeur, Company = saga.Company,
                                                                                        TotalPayrolls = saga.TotalPayrolls, CalculateDeductions = saga.CalculateDeductions});
            result.Medicare = Bus.Execute<decimal>(new PayrollCalculateMedicareSaga { Application = saga.Application, Payroll = saga.Payroll, TotalTaxable = saga.TotalTaxable, CalculateDeductions = saga.CalculateDeductions});
            result.MedicarePlus = Bus.Execute<decimal>(new PayrollCalculateMedicarePlusSaga { Application = saga.Application, Payroll = saga.Payroll, TotalTaxable = saga.TotalTaxable, SubTotalYearToDate = (saga.TotalTaxableToDate - saga.Payroll.Taxable.Sum()), CalculateDeductions = saga.CalculateDeductions, PreviousSumationMedicarePlus = saga.PreviousSumationMedicarePlus });
            result.Other = saga.Payroll.Deductions.Other;
            result.SocialSecurity = Bus.Execute<decimal>(new PayrollCalculateSocialSecuritySaga { Application = saga.Application, Payroll = saga.Payroll, SubTotalYearToDate = saga.TotalTaxableToDate - saga.Payroll.Taxable.Sum(), CalculateDeductions = saga.CalculateDeductions});
            result.TotalWeeks = saga.Payroll.Deductions.TotalWeeks;
            result.Withholding = saga.Payroll.Deductions.Withholding;
            result.TotalYearToDate = saga.TotalYearToDate.RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
            result.TotalYear = saga.TotalYear.RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
            // FICA reads Medicare, social security and Medicare Plus from result, so it must run
            // after all three are assigned.
            result.FICA = Bus.Execute<decimal>(new PayrollCalculateFICASaga { Application = saga.Application, Medicare = result.Medicare, SocialSecurity = result.SocialSecurity, MedicarePlus = result.MedicarePlus });
            // The subtotals come last so that Total is read only after every component field has
            // been set. Each subtotal is a year figure minus this payroll's deductions total.
            result.SubTotalYearToDate = result.TotalYearToDate - result.Total;
            result.SubTotalYear = result.TotalYear - result.Total;
            return result;
        }
    }
}
