/*
 * Computes Form 940 figures, both from payroll records and from a form model the user has edited.
 * GetNewIRS940Calculation spreads each payroll's taxable sum into per-month, per-day buckets. It
 * calls GetPayrollsInExcessOf7000 to keep only the part of each employee's pay above a yearly
 * 7,000 limit. CalculateForm turns those buckets into the form's payment lines. CalculateTotals
 * works on its own: it maps a model to the entity with AutoMapper, fills the worksheet,
 * adjustment, balance and liability lines, and maps the result back. GetPayrollsInExcessOf7000
 * rewrites the payrolls' Taxable amounts in place, so any full amounts must be read before it
 * runs.
 */
namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AutoMapper;
    using Data.Entities;
    using Data.Enums;
    using Models.IRS94X.IRS940;
    using Models.Payroll;
    using RalmeVia.Utils.Extensions;
    using Raven.Client.Linq;

    public class CalculateIRS940
    {
        /// <summary>
        /// Builds the per-day buckets, fills TotalPayments, Subtotal, TotalTaxableFUTAWages and
        /// FUTATaxBeforeAdjustments on irs940.Form, and returns that same form object. With
        /// recalculate false, the stored PaymentsExemptFromFUTA and PaymentsInExcessOf7000 are
        /// kept. With true, the excess is replaced by the computed one and the exemption is reset
        /// to 0. Example: payments 50,000, excess 30,000 and exemption 0 give subtotal 30,000,
        /// taxable 20,000 and tax 120. The passed payrolls are changed along the way.
        /// </summary>
        public IRS940Form CalculateForm(List<PayrollCalculationModel> payrolls, IRS940 irs940, bool recalculate)
        {
            var irs940Calculation = GetNewIRS940Calculation(payrolls, irs940);

            // The TotalPayments buckets are filled before the payrolls are capped, so this is the
            // full taxable pay. Every figure in this method uses RoundEven, while CalculateTotals
            // uses RoundAway.
            var totalPayments = irs940Calculation.Months.Sum(x => x.TotalPayments.Sum()).RoundEven();
            if (recalculate)
            {
                irs940.Form.PaymentsInExcessOf7000 = irs940Calculation.Months.Sum(x => x.PaymentsInExcessOf7000.Sum()).RoundEven();
                irs940.Form.PaymentsExemptFromFUTA = 0;
            }

            var subtotal = (irs940.Form.PaymentsExemptFromFUTA + irs940.Form.PaymentsInExcessOf7000).RoundEven();
            var totalTaxableFutaWagesGross = (totalPayments - subtotal).RoundEven();
            var futaTaxBeforeAdjustments = (totalTaxableFutaWagesGross * .006M).RoundEven();

            irs940.Form.TotalPayments = totalPayments;
            irs940.Form.Subtotal = subtotal;
            irs940.Form.TotalTaxableFUTAWages = totalTaxableFutaWagesGross;
            irs940.Form.FUTATaxBeforeAdjustments = futaTaxBeforeAdjustments;

            return irs940.Form;
        }

        /// <summary>
        /// Recomputes the dependent lines of an edited form. The model is mapped to an entity,
        /// every derived line is filled on that entity's form, and the form is mapped back into a
        /// new IRS940FormModel. The worksheet flags are copied onto the result at the end.
        /// </summary>
        public IRS940FormModel CalculateTotals(IRS940Model irs940Model)
        {
            var irs940 = Mapper.Map<IRS940>(irs940Model);
            var irs940Form = irs940.Form;
            // The three Is... flags are written to this object, not to the entity, and copied onto
            // the result after the last mapping. When the input has a worksheet, this also changes
            // the caller's model.
            var worksheetModel = irs940Model.Form.Worksheet ?? new WorksheetModel();

            // Same arithmetic as in CalculateForm, but rounded with RoundAway.
            irs940Form.Subtotal = (irs940Form.PaymentsExemptFromFUTA + irs940Form.PaymentsInExcessOf7000).RoundAway();
            irs940Form.TotalTaxableFUTAWages = (irs940Form.TotalPayments - irs940Form.Subtotal).RoundAway();
            irs940Form.FUTATaxBeforeAdjustments = (irs940Form.TotalTaxableFUTAWages*.006M).RoundAway();


            var worksheet = irs940Form.Worksheet;
            IRS940FormModel irs940FormModel;
            if (worksheet != null)
            {
            // Example: taxable wages of 20,000 give a maximum allowable credit of 1,080.
            worksheet.MaximumAllowableCredit = (irs940Form.TotalTaxableFUTAWages*.054M).RoundAway();

            // When the timely state credit already reaches the maximum, no later worksheet step
            // can add anything. Every later worksheet line and SomeWagesExcludedFromStateUnempTax
            // are therefore set to 0.
            if (worksheet.CreditForTimelyState >= worksheet.MaximumAllowableCredit)
            {
                worksheetModel.IsCreditForTimelyStateGreater = true;
                irs940Form.SomeWagesExcludedFromStateUnempTax = 0;
                
                if (worksheet.AdditionalCredit != null)
                {
                    worksheet.AdditionalCredit.Total = 0;
                }
                worksheet.Subtotal = 0;
                worksheet.RemainingAllowableCredit = 0;
                worksheet.StateUnemploymentTaxPayLate = 0;
                worksheet.StateUnemploymentTaxSmallerNumber = 0;
                worksheet.AllowableCreditPayingLate = 0;
                worksheet.FUTACredit = 0;
                worksheet.Adjustment = 0;
            }
            else
            {
                worksheetModel.IsCreditForTimelyStateGreater = false;
                if (worksheet.AdditionalCredit != null)
                {
                    worksheet.AdditionalCredit.Total = 0;
                    // Item amounts are rebuilt and summed only when HasAdditionalCredit is false;
                    // otherwise the additional credit total stays 0. Example: rate 0.02 on taxable
                    // 10,000 gives an amount of 200.
                    if (!worksheet.HasAdditionalCredit)
                    {
                        foreach (var item in worksheet.AdditionalCredit.Items)
                        {
                            item.Amount = (item.Rate * item.Taxable).RoundAway();
                            worksheet.AdditionalCredit.Total = (worksheet.AdditionalCredit.Total + item.Amount).RoundAway();

                        }
                    }
                }

                if (worksheet.AdditionalCredit != null)
                {
                    // Example: a timely credit of 800 with an additional total of 0 gives a
                    // subtotal of 800.
                    worksheet.Subtotal = (worksheet.CreditForTimelyState + worksheet.AdditionalCredit.Total).RoundAway();
                }
                else
                {
                    worksheet.Subtotal = worksheet.CreditForTimelyState.RoundAway();
                }

                // A subtotal at or above the maximum leaves nothing to add, so the remaining
                // worksheet lines are set to 0.
                if (worksheet.Subtotal >= worksheet.MaximumAllowableCredit)
                {
                    worksheetModel.IsWorksheetSubtotalGreater = true;
                    worksheet.RemainingAllowableCredit = 0;
                    worksheet.StateUnemploymentTaxSmallerNumber = 0;
                    worksheet.AllowableCreditPayingLate = 0;
                    worksheet.FUTACredit = 0;
                    worksheet.Adjustment = 0;
                }
                else
                {
                    worksheetModel.IsWorksheetSubtotalGreater = false;
                    // Example, continuing with maximum 1,080 and subtotal 800: the remainder is
                    // 280. With 200 paid late the smaller number is 200, 90% of it is 180, the
                    // FUTA credit is 980 and the adjustment is 100.
                    worksheet.RemainingAllowableCredit = (worksheet.MaximumAllowableCredit - worksheet.Subtotal).RoundAway();
                    // Picks the smaller of the remainder and the late-paid tax; on a tie the
                    // late-paid value is taken, which is the same number.
                    if (worksheet.RemainingAllowableCredit < worksheet.StateUnemploymentTaxPayLate)
                    {
                        worksheet.StateUnemploymentTaxSmallerNumber = worksheet.RemainingAllowableCredit;
                    }
                    else
                    {
                        worksheet.StateUnemploymentTaxSmallerNumber = worksheet.StateUnemploymentTaxPayLate;
                    }
                    worksheet.AllowableCreditPayingLate = (.9M*worksheet.StateUnemploymentTaxSmallerNumber).RoundAway();
                    worksheet.FUTACredit = (worksheet.Subtotal + worksheet.AllowableCreditPayingLate).RoundAway();
                    if (worksheet.FUTACredit >= worksheet.MaximumAllowableCredit)
                    {
                        worksheetModel.IsFutaCreditGreater = true;
                        worksheet.Adjustment = 0;
                    }
                    else
                    {
                        worksheetModel.IsFutaCreditGreater = false;
                        worksheet.Adjustment = (worksheet.MaximumAllowableCredit - worksheet.FUTACredit).RoundAway();
                    }
                }
            }
            }

            // Only All and Some change these two lines; for any other value both keep what the
            // model held. With Some the amount is the worksheet adjustment, or 0 when there is no
            // worksheet.
            if (irs940Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.All)
            {
                irs940Form.SomeWagesExcludedFromStateUnempTax = 0;
                irs940Form.AllWagesExcludedFromStateUnempTax = (irs940Form.TotalTaxableFUTAWages*.054M).RoundAway();
            }
            else if (irs940Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.Some)
            {
                irs940Form.AllWagesExcludedFromStateUnempTax = 0;
                irs940Form.SomeWagesExcludedFromStateUnempTax = worksheet != null ? worksheet.Adjustment : 0;
            }

            // Example: tax 120 plus an adjustment of 100 and Schedule A of 0 gives 220.
            irs940Form.TotalTaxAfterAdjustments = (irs940Form.FUTATaxBeforeAdjustments +
                                                          irs940Form.AllWagesExcludedFromStateUnempTax +
                                                          irs940Form.SomeWagesExcludedFromStateUnempTax +
                                                          irs940Form.TotalScheduleA).RoundAway();

            // Only a strictly greater total gives a balance due. Equal amounts fall to the else
            // branch and give 0 balance and 0 overpayment. ApplyToNextReturnOrReimburse is reset
            // to NA only when a balance is due; with an overpayment the entered choice is kept.
            if (irs940Form.TotalTaxAfterAdjustments > irs940Form.TaxDepositedForTheYear)
            {
                irs940Form.Overpayment = 0;
                irs940Form.BalanceDue = (irs940Form.TotalTaxAfterAdjustments - irs940Form.TaxDepositedForTheYear).RoundAway();
                irs940Form.ApplyToNextReturnOrReimburse = ApplyToNextReturnOrReimburse.NA;
            }
            else
            {
                irs940Form.BalanceDue = 0;
                irs940Form.Overpayment = (irs940Form.TaxDepositedForTheYear - irs940Form.TotalTaxAfterAdjustments).RoundAway();
            }

            // An existing liability gets its total from the four quarters. A missing liability is
            // created empty only when the total after adjustments exceeds 500.
            if (irs940Form.TaxLiability != null)
            {
                irs940Form.TaxLiability.Total = (irs940Form.TaxLiability.FirsQuarter + 
                                                irs940Form.TaxLiability.SecondQuarter + 
                                                irs940Form.TaxLiability.ThirdQuarter + 
                                                irs940Form.TaxLiability.FourthQuarter).RoundAway();
            }
            else
            {
                if (irs940Form.TotalTaxAfterAdjustments > 500)
                {
                    irs940Form.TaxLiability = new FutaTaxLiability();
                }
            }

            // Produces a new model from the entity; the flags held in worksheetModel are copied
            // onto it next.
            irs940FormModel = Mapper.Map<IRS940FormModel>(irs940Form);

            if (irs940FormModel.Worksheet != null)
            {
                irs940FormModel.Worksheet.IsCreditForTimelyStateGreater = worksheetModel.IsCreditForTimelyStateGreater;
                irs940FormModel.Worksheet.IsFutaCreditGreater = worksheetModel.IsFutaCreditGreater;
                irs940FormModel.Worksheet.IsWorksheetSubtotalGreater = worksheetModel.IsWorksheetSubtotalGreater;
            }

            // Computed only when a liability exists; otherwise the mapped model keeps its own
            // value. Example: a total of 620 against quarters summing to 600 sets the flag, while
            // a total of 400 never does.
            if (irs940Form.TaxLiability != null)
            {
                irs940FormModel.IsLine12UnMatchLine17 =
                    irs940Form.TotalTaxAfterAdjustments > 500 &&
                    irs940Form.TotalTaxAfterAdjustments != irs940Form.TaxLiability.Total;
            }

            return irs940FormModel;
        }

        /// <summary>
        /// Reduces each payroll's Taxable amounts to the part above a 7,000 per-employee limit,
        /// taking each employee's payrolls in pay-date order. The excess goes into Wages and the
        /// other categories are zeroed. The passed payroll objects are changed and the same list is
        /// returned. Example for one employee paid 5,000, then 3,000, then 4,000: the first becomes
        /// 0 with 2,000 of the limit left, the second becomes 1,000 and uses up the limit, and the
        /// third stays 4,000.
        /// </summary>
        public List<PayrollCalculationModel> GetPayrollsInExcessOf7000(List<PayrollCalculationModel> payrolls)
        {
            var employeeIdList = payrolls.Select(e => e.EmployeeId).Distinct().ToList();

            foreach (var employeeId in employeeIdList)
            {
                var employeeIdCopy = employeeId;
                // The lambda captures the per-iteration copy, and the ordered query is evaluated
                // by the loop below.
                var employeePayrolls = payrolls.Where(x => x.EmployeeId.In(employeeIdCopy)).OrderBy(d => d.PayDate);

                var yearLimitRemaining = new decimal(7000);
                decimal taxableSum = default(decimal);
                foreach (var employeePayroll in employeePayrolls)
                {
                    // The sum is taken before the fields are rewritten. It drives both the running
                    // total and the remaining limit.
                    var wages = employeePayroll.Taxable.Sum();
                    taxableSum = taxableSum + wages;
                    if (taxableSum >= yearLimitRemaining)
                    {
                        if (yearLimitRemaining > wages)
                        {
                            employeePayroll.Taxable.Wages = 0;
                        }
                        else
                        {
                            employeePayroll.Taxable.Wages = wages - yearLimitRemaining;
                        }

                        employeePayroll.Taxable.Commissions = 0;
                        employeePayroll.Taxable.Allowances = 0;
                        employeePayroll.Taxable.Tips = 0;
                        employeePayroll.Taxable.Other = 0;
                        employeePayroll.Taxable.Total = employeePayroll.Taxable.Sum();
                    }
                    else
                    {
                        employeePayroll.Taxable.Wages = 0;
                        employeePayroll.Taxable.Commissions = 0;
                        employeePayroll.Taxable.Allowances = 0;
                        employeePayroll.Taxable.Tips = 0;
                        employeePayroll.Taxable.Other = 0;
                        employeePayroll.Taxable.Total = employeePayroll.Taxable.Sum();
                    }

                    // The remaining limit only shrinks and stops at 0. Once it is 0, every later
                    // payroll keeps its full sum as Wages.
                    if (yearLimitRemaining > 0)
                    {
                        if (wages < yearLimitRemaining)
                        {
                            yearLimitRemaining = yearLimitRemaining - wages;
                        }
                        else
                        {
                            yearLimitRemaining = 0;
                        }
                    }
                }
            }
            return payrolls;
        }

        /// <summary>
        /// Creates a calculation model for irs940.Year and adds each payroll's taxable sum into
        /// TotalPayments and TotalMonth at Months[month - 1], slot [day - 1]. It then adds the
        /// capped amounts into PaymentsInExcessOf7000 and finally rounds and totals each month.
        /// Example: a payroll paid on March 15 lands in Months[2], index 14.
        /// </summary>
        public IRS940CalculationModel GetNewIRS940Calculation(List<PayrollCalculationModel> payrolls, IRS940 irs940)
        {
            var dtBeginningOfYear = new DateTime(irs940.Year, 1, 1);

            var irs940Calculation = IRS940CalculationModel.Initialize(new DateTime(irs940.Year, 1, 1));

            //Calculating TotalPayments & TotalMonth
            foreach (var payroll in payrolls)
            {
                var sum = payroll.Taxable.Sum();
                irs940Calculation.Months[payroll.PayDate.Month - dtBeginningOfYear.Month].TotalPayments[payroll.PayDate.Day - 1] += sum;
                irs940Calculation.Months[payroll.PayDate.Month - dtBeginningOfYear.Month].TotalMonth[payroll.PayDate.Day - 1] += sum;
            }
            
            //Calculating PaymentsInExcessOf7000

            var overflow = GetPayrollsInExcessOf7000(payrolls);
            // overflow is the same list as payrolls, now holding only the over-limit part, which
            // is why the TotalPayments loop has to run first.
            foreach (var payroll in overflow)
            {
                irs940Calculation.Months[payroll.PayDate.Month - dtBeginningOfYear.Month].PaymentsInExcessOf7000[payroll.PayDate.Day - 1] += payroll.Taxable.Sum();
            }

            //Calculating Totals
            foreach (var month in irs940Calculation.Months)
            {
                // Only the TotalMonth entries are rounded, with RoundAway. TotalYear is the
                // month's rounded sum, and MonthTotal adds up every month's TotalYear.
                var idx = 0;
                foreach (var total in month.TotalMonth)
                {
                    month.TotalMonth[idx] = total.RoundAway(); idx++;
                }
                month.TotalYear = month.TotalMonth.Sum(a => a);
                irs940Calculation.MonthTotal += month.TotalYear;
            }



            return irs940Calculation;
        }
    }
}
