/*
 * Computes the Medicare Plus deduction for one payroll: the percentage applies only to the part of
 * taxable pay above the yearly wage base, once year-to-date pay plus this payroll crosses it.
 */
using RalmeVia.Module.PRPay17.CQRS.Aggregates;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Utils.Extensions;
using simplyCQRS.Saga;
using Raven.Abstractions.Data;
using Raven.Client.Linq;
using System;
using System.Linq;
using Raven.Client;
using Raven.Client.Linq.Indexing;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollCalculateMedicarePlusSaga : ISaga
    {
        public Payroll Payroll { get; set; }
        public decimal TotalTaxable { get; set; }
        public Application Application { get; set; }
        public bool CalculateDeductions { get; set; }
        public decimal SubTotalYearToDate { get; set; }
        public decimal PreviousSumationMedicarePlus { get; set; }
    }

    public class PayrollCalculateMedicarePlusHandler : SagaHandler<PayrollCalculateMedicarePlusSaga, decimal>
    {
        /// <summary>
        /// Example with a base of 200000, year-to-date 195000, this payroll's taxable 10000 and 0.9
        /// percent: if no earlier amount was charged, (205000 - 200000) * 0.9 / 100 = 45. If the
        /// previous amount is above zero, the whole 10000 is charged, giving 90. At or below the
        /// base the result is 0.
        /// </summary>
        public override decimal Handle(PayrollCalculateMedicarePlusSaga saga)
        {
            if (saga.Application == null)
            {
                throw new ArgumentNullException("Application");
            }

            if (saga.Payroll == null)
            {
                throw new ArgumentNullException("Payroll");
            }

            // When deductions are not recalculated, the amount already on the payroll is returned
            // unchanged.
            if (!saga.CalculateDeductions)
            {
                return saga.Payroll.Deductions.MedicarePlus;
            }

            if (saga.Payroll.Taxable.Sum() + saga.SubTotalYearToDate > saga.Application.Payroll.Values.MedicarePlusMinimumWageBase)
            {
                if (saga.PreviousSumationMedicarePlus > 0)
                {
                    return (saga.Payroll.Taxable.Sum() *
                           saga.Application.Payroll.Values.MedicarePlusPerc / 100).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
                }

                return ((saga.Payroll.Taxable.Sum() + saga.SubTotalYearToDate - saga.Application.Payroll.Values.MedicarePlusMinimumWageBase) *
                       saga.Application.Payroll.Values.MedicarePlusPerc / 100).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
            }

            return 0;
        }
    }
}
