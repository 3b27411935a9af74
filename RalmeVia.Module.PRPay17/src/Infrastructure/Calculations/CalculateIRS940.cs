/*
 * Computes the amounts on an IRS Form 940 (FUTA) from payroll records. GetNewIRS940Calculation
 * puts each payroll's taxable amount into per-month, per-day cells. Through
 * GetPayrollsInExcessOf7000 it also records the part of each employee's pay above the first 7000
 * of the year. CalculateForm sums those cells into the form's payment, subtotal, taxable-wage and
 * pre-adjustment tax lines. CalculateTotals starts from an edited form model: it recomputes the
 * same lines, runs the credit worksheet, the adjustments, balance due or overpayment and the
 * quarterly liability total, then returns a newly mapped model. GetPayrollsInExcessOf7000 rewrites
 * the Taxable amounts of the payroll objects it receives, so totals of the original amounts must
 * be taken before it runs.
 */
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.Infrastructure.Calculations {
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using AutoMapper;

    using Raven.Client.Linq;

    using RalmeVia.Module.PRPay17.Data.Entities;

    using Models;

    #endregion

    public class CalculateIRS940 {
        /// <summary>
        /// Mutates irs940.Form and returns that same object. With recalculate false, the stored
        /// PaymentsInExcessOf7000 and PaymentsExemptFromFUTA are kept. With true, the excess comes
        /// from the payroll cells and the exemption is reset to zero.
        /// </summary>
        public IRS940Form CalculateForm(List<PayrollCalculationModel> payrolls, IRS940 irs940, bool recalculate) {
            var irs940Calculation = GetNewIRS940Calculation(payrolls, irs940);
            var totalPayments = irs940Calculation.Months.Sum(x => x.TotalPayments.Sum()).RoundEven(2);
            if (recalculate) {
                irs940.Form.PaymentsInExcessOf7000 = irs940Calculation.Months.Sum(x =>
                    x.PaymentsInExcessOf7000.Sum()).RoundEven(2);
                irs940.Form.PaymentsExemptFromFUTA = 0;
            }

            var subtotal = (irs940.Form.PaymentsExemptFromFUTA + irs940.Form.PaymentsInExcessOf7000).RoundEven(2);
            var totalTaxableFUTAWages = (totalPayments - subtotal).RoundEven(2);
            // Example: total payments 50000.00, excess 30000.00 and exempt 0 give subtotal
            // 30000.00, taxable wages 20000.00 and tax 0.006 × 20000 = 120.00. These lines use
            // RoundEven; CalculateTotals computes the same lines with RoundAway.
            var futaTaxBeforeAdjustments = (totalTaxableFUTAWages*0.006M).RoundEven(2);

            irs940.Form.TotalPayments = totalPayments;
            irs940.Form.Subtotal = subtotal;
            irs940.Form.TotalTaxableFUTAWages = totalTaxableFUTAWages;
            irs940.Form.FUTATaxBeforeAdjustments = futaTaxBeforeAdjustments;

            return irs940.Form;
        }

        /// <summary>
        /// Works on an entity mapped from the model, not on the model itself, and returns a new
        /// model mapped back from that entity. Each intermediate is rounded with RoundAway(2)
        /// before the next step uses it.
        /// </summary>
        public IRS940FormModel CalculateTotals(IRS940Model irs940Model) {
            var form = Mapper.Map<IRS940>(irs940Model).Form;

            // The three warning flags are set on this object, which is the input model's worksheet
            // or a throwaway instance when it has none, rather than on the entity's worksheet.
            // They are copied onto the result at the end.
            var waring = irs940Model.Form.Worksheet ?? new WorksheetModel();


            form.Subtotal = (form.PaymentsExemptFromFUTA + form.PaymentsInExcessOf7000).RoundAway(2);
            form.TotalTaxableFUTAWages = (form.TotalPayments - form.Subtotal).RoundAway(2);
            form.FUTATaxBeforeAdjustments = (form.TotalTaxableFUTAWages*0.006M).RoundAway(2);

            var worksheet = form.Worksheet;
            if (worksheet != null) {
            // Example: taxable wages of 20000.00 give a maximum allowable credit of 0.054 × 20000
            // = 1080.00.
            worksheet.MaximumAllowableCredit = (form.TotalTaxableFUTAWages*0.054M).RoundAway(2);

            // When the timely-paid state credit already reaches the maximum, no further credit can
            // count, so every later worksheet line and the some-wages adjustment are zeroed.
            if (worksheet.CreditForTimelyState >= worksheet.MaximumAllowableCredit) {
                waring.IsCreditForTimelyStateGreater = true;
                form.SomeWagesExcludedFromStateUnempTax = 0;
                if (worksheet.AdditionalCredit != null) {
                    worksheet.AdditionalCredit.Total = 0;
                }
                worksheet.Subtotal = 0;
                worksheet.RemainingAllowableCredit = 0;
                worksheet.StateUnemploymentTaxPayLate = 0;
                worksheet.StateUnemploymentTaxSmallerNumber = 0;
                worksheet.AllowableCreditPayingLate = 0;
                worksheet.FUTACredit = 0;
                worksheet.Adjustment = 0;
            } else {
                waring.IsCreditForTimelyStateGreater = false;
                if (worksheet.AdditionalCredit != null) {
                    worksheet.AdditionalCredit.Total = 0;
                    // Item amounts and the additional-credit total are rebuilt only when
                    // HasAdditionalCredit is false; otherwise the total stays at the zero set just
                    // above. The running total is rounded after each item is added.
                    if (!worksheet.HasAdditionalCredit) {
                        foreach (var additionalCreditItem in worksheet.AdditionalCredit.Items) {
                            additionalCreditItem.Amount = (additionalCreditItem.Rate*additionalCreditItem.Taxable).RoundAway(2);
                            worksheet.AdditionalCredit.Total = (worksheet.AdditionalCredit.Total + additionalCreditItem.Amount).RoundAway(2);
                        }
                    }
                }
                // Subtotal is the timely state credit plus the additional-credit total when that
                // section exists.
                if (worksheet.AdditionalCredit != null)
                    worksheet.Subtotal = (worksheet.CreditForTimelyState + worksheet.AdditionalCredit.Total).RoundAway(2);
                else
                    worksheet.Subtotal = (worksheet.CreditForTimelyState).RoundAway(2);

                if (worksheet.Subtotal >= worksheet.MaximumAllowableCredit) {
                    waring.IsWorksheetSubtotalGreater = true;
                    worksheet.RemainingAllowableCredit = 0;
                    worksheet.StateUnemploymentTaxSmallerNumber = 0;
                    worksheet.AllowableCreditPayingLate = 0;
                    worksheet.FUTACredit = 0;
                    worksheet.Adjustment = 0;
                } else {
                    waring.IsWorksheetSubtotalGreater = false;
                    // Only the room left under the maximum can be filled by late-paid state tax,
                    // at 90% of the smaller of that room and the late amount. Example: maximum
                    // 1080.00, subtotal 800.00 and late tax 200.00 give room 280.00, smaller
                    // number 200.00, late credit 180.00, FUTA credit 980.00 and adjustment 100.00.
                    worksheet.RemainingAllowableCredit = (worksheet.MaximumAllowableCredit - worksheet.Subtotal).RoundAway(2);
                    // On a tie both branches store the same value.
                    if (worksheet.RemainingAllowableCredit < worksheet.StateUnemploymentTaxPayLate) {
                        worksheet.StateUnemploymentTaxSmallerNumber = worksheet.RemainingAllowableCredit;
                    } else {
                        worksheet.StateUnemploymentTaxSmallerNumber = worksheet.StateUnemploymentTaxPayLate;
                    }
                    worksheet.AllowableCreditPayingLate = (0.90M*worksheet.StateUnemploymentTaxSmallerNumber).RoundAway(2);
                    worksheet.FUTACredit = (worksheet.Subtotal + worksheet.AllowableCreditPayingLate).RoundAway(2);
                    // The adjustment is the shortfall of the FUTA credit below the maximum and is
                    // never negative.
                    if (worksheet.FUTACredit >= worksheet.MaximumAllowableCredit) {
                        waring.IsFutaCreditGreater = true;
                        worksheet.Adjustment = 0;
                    } else {
                        waring.IsFutaCreditGreater = false;
                        worksheet.Adjustment = (worksheet.MaximumAllowableCredit - worksheet.FUTACredit).RoundAway(2);
                    }
                }
            }
            }

            // With All, the adjustment is 0.054 of the whole taxable wage base and the some-wages
            // line is cleared. With Some, the adjustment is the worksheet's, or zero without a
            // worksheet. Any other value leaves both lines as they came from the model.
            if (form.WagesExcludedFromStateUnempTax == Data.Enums.WagesExcludedFromStateUnempTax.All) {
                form.SomeWagesExcludedFromStateUnempTax = 0;
                form.AllWagesExcludedFromStateUnempTax = (form.TotalTaxableFUTAWages*0.054M).RoundAway(2);
            }
            else if (form.WagesExcludedFromStateUnempTax == Data.Enums.WagesExcludedFromStateUnempTax.Some) {
                form.AllWagesExcludedFromStateUnempTax = 0;
                form.SomeWagesExcludedFromStateUnempTax = worksheet != null ? worksheet.Adjustment : 0;
            }

            // TotalScheduleA is added as stored; nothing in this method computes it.
            form.TotalTaxAfterAdjustments = (form.FUTATaxBeforeAdjustments +
                                             form.AllWagesExcludedFromStateUnempTax +
                                             form.SomeWagesExcludedFromStateUnempTax +
                                             form.TotalScheduleA)
                .RoundAway(2);

            // A total equal to the deposits takes the else branch and yields zero balance and zero
            // overpayment. ApplyToNextReturnOrReimburse is reset to NA only when a balance is due;
            // on an overpayment the stored choice is kept.
            if (form.TotalTaxAfterAdjustments > form.TaxDepositedForTheYear) {
                form.Overpayment = 0;
                form.BalanceDue = (form.TotalTaxAfterAdjustments - form.TaxDepositedForTheYear).RoundAway(2);
                form.ApplyToNextReturnOrReimburse = Data.Enums.ApplyToNextReturnOrReimburse.NA;
            }
            else {
                form.BalanceDue = 0;
                form.Overpayment = (form.TaxDepositedForTheYear - form.TotalTaxAfterAdjustments).RoundAway(2);
            }

            // An existing liability gets its total from the four quarters. When there is none and
            // the total tax exceeds 500, an empty liability is created so the result carries that
            // section.
            if (form.TaxLiability != null) {
                form.TaxLiability.Total = (form.TaxLiability.FirsQuarter + form.TaxLiability.SecondQuarter +
                                           form.TaxLiability.ThirdQuarter + form.TaxLiability.FourthQuarter)
                    .RoundAway(2);
            }
            else if (form.TotalTaxAfterAdjustments > 500) {
                form.TaxLiability = new FutaTaxLiability();
            }

            var calculationFormModel = Mapper.Map<IRS940FormModel>(form);

            if (calculationFormModel.Worksheet != null) {
                calculationFormModel.Worksheet.IsCreditForTimelyStateGreater = waring.IsCreditForTimelyStateGreater;
                calculationFormModel.Worksheet.IsFutaCreditGreater = waring.IsFutaCreditGreater;
                calculationFormModel.Worksheet.IsWorksheetSubtotalGreater = waring.IsWorksheetSubtotalGreater;
            }

            // The mismatch flag is true only when the total tax is above 500 and differs from the
            // liability total. Without a liability the flag is left as mapped.
            if (form.TaxLiability != null) {
                calculationFormModel.IsLine12UnMatchLine17 = form.TotalTaxAfterAdjustments > 500 &&
                                                             form.TotalTaxAfterAdjustments !=
                                                             form.TaxLiability.Total;
            }

            return calculationFormModel;
        }

        /// <summary>
        /// Rewrites each payroll's Taxable in place so it holds only the portion above the
        /// employee's first 7000 of the year, and returns the same list. Payrolls are walked per
        /// employee in PayDate order. in7000 is the part of the 7000 not yet used up, and
        /// totalChecks is the running taxable total.
        /// </summary>
        public List<PayrollCalculationModel> GetPayrollsInExcessOf7000(List<PayrollCalculationModel> payrolls) {
            var employeeIds = payrolls.Select(e => e.EmployeeId).Distinct().ToList();
            foreach (var employeeId in employeeIds) {
                var id = employeeId;
                var payrollsByEmployee = payrolls.Where(x => x.EmployeeId.In(id)).OrderBy(d => d.PayDate);
                decimal in7000 = 7000;
                decimal totalChecks = 0;
                foreach (var payroll in payrollsByEmployee)
                {
                    var wages = payroll.Taxable.Sum();
                    totalChecks += wages;
                    // Example for one employee with checks of 5000, 3000 and 4000. First: the
                    // running total 5000 is below 7000, so all is zeroed and 2000 remains. Second:
                    // the running total 8000 reaches 2000 and wages 3000 exceed it, so Wages
                    // becomes 1000 and nothing remains. Third: Wages becomes the full 4000.
                    if (totalChecks >= in7000)
                    {
                        if (in7000 > wages)
                            payroll.Taxable.Wages = 0;
                        else {
                            payroll.Taxable.Wages = wages - in7000;
                        }
                        // The excess is recorded in Wages alone; every other component is cleared
                        // before Total is recomputed.
                        payroll.Taxable.Commissions = 0;
                        payroll.Taxable.Allowances = 0;
                        payroll.Taxable.Tips = 0;
                        payroll.Taxable.Other = 0;
                        payroll.Taxable.Total = payroll.Taxable.Sum();
                    }
                    else {
                        payroll.Taxable.Wages = 0;
                        payroll.Taxable.Commissions = 0;
                        payroll.Taxable.Allowances = 0;
                        payroll.Taxable.Tips = 0;
                        payroll.Taxable.Other = 0;
                        payroll.Taxable.Total = payroll.Taxable.Sum();
                    }
                    // The remaining threshold is reduced by this check's wages and floored at
                    // zero.
                    if (in7000 > 0)
                    {
                        if(wages < in7000)
                            in7000 -= wages;
                        else
                            in7000 = 0;
                    }
                }
            }
            return payrolls;
        }

        /// <summary>
        /// Builds the per-month, per-day cells for the form's year. Months are indexed by
        /// PayDate.Month minus 1, because startDate is in January, and days by PayDate.Day minus 1.
        /// Only the month and day of PayDate decide where a payroll lands.
        /// </summary>
        public IRS940CalculationModel GetNewIRS940Calculation(List<PayrollCalculationModel> payrolls,
            IRS940 irs940) {
            var startDate = new DateTime(irs940.Year, 1, 1);
            var result = IRS940CalculationModel.Initialize(new DateTime(irs940.Year, 1, 1));

            // Total payments must be summed before GetPayrollsInExcessOf7000 runs below, because
            // that call overwrites the Taxable amounts of these same payroll objects.
            foreach (var payroll in payrolls) {
                var taxableTotal = payroll.Taxable.Sum();
                result.Months[(payroll.PayDate.Month - startDate.Month)].TotalPayments[payroll.PayDate.Day - 1] += taxableTotal;
                result.Months[(payroll.PayDate.Month - startDate.Month)].TotalMonth[payroll.PayDate.Day - 1] += taxableTotal;
            }

            // After the rewrite, each payroll's Taxable holds only its excess over 7000, which is
            // added to the matching day cell.
            foreach (var payroll in GetPayrollsInExcessOf7000(payrolls)) {
                result.Months[(payroll.PayDate.Month - startDate.Month)].PaymentsInExcessOf7000[payroll.PayDate.Day - 1] += payroll.Taxable.Sum();
            }

            // Only the TotalMonth cells are rounded here. TotalYear is the sum of a month's
            // rounded day cells, and MonthTotal adds those up over all months. TotalPayments and
            // PaymentsInExcessOf7000 stay unrounded and are rounded when CalculateForm sums them.
            foreach (var month in result.Months) {
                var iterator = 0;
                foreach (var totalMonth in month.TotalMonth) {
                    month.TotalMonth[iterator] = totalMonth.RoundAway(2);
                    iterator++;
                }

                month.TotalYear = month.TotalMonth.Sum(a => a);
                result.MonthTotal += month.TotalYear;
            }     
            return result;
        }
    }
}
