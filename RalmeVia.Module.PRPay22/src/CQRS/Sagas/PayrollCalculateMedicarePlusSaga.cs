/*
 * Computes the Medicare Plus deduction for one payroll from its taxable wages, the year-to-date
 * subtotal, and the configured wage base and percentage.
 */
using System;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils.Extensions;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas {
    public class PayrollCalculateMedicarePlusSaga : ISaga {
        public Payroll Payroll { get; set; }
        public decimal TotalTaxable { get; set; }
        public Application Application { get; set; }
        public bool CalculateDeductions { get; set; }
        public decimal SubTotalYearToDate { get; set; }
        public decimal PreviousSumationMedicarePlus { get; set; }
    }

    public class PayrollCalculateMedicarePlusHandler : SagaHandler<PayrollCalculateMedicarePlusSaga, decimal> {
        public override decimal Handle(PayrollCalculateMedicarePlusSaga saga) {
            if(saga.Application == null) throw new ArgumentNullException("Application");
            if(saga.Payroll == null) throw new ArgumentNullException("Payroll");

            // When deductions are not recalculated, the amount already on the payroll is returned
            // unchanged.
            if (saga.CalculateDeductions == false) {
                return saga.Payroll.Deductions.MedicarePlus;
            }

            if ((saga.Payroll.Taxable.Sum() + saga.SubTotalYearToDate) > saga.Application.Payroll.Values.MedicarePlusMinimumWageBase) {
                // If earlier payrolls already produced Medicare Plus, the whole current taxable
                // amount is charged; otherwise only the part above the base. Example: base 200000,
                // year-to-date 195000, taxable 10000, percentage 0.9. The first crossing charges
                // 5000*0.9/100 = 45, and later payrolls charge 10000*0.9/100 = 90.
                if (saga.PreviousSumationMedicarePlus > 0.0M) {
                    return ((saga.Payroll.Taxable.Sum())*saga.Application.Payroll.Values.MedicarePlusPerc/100).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
                }

                return (((saga.Payroll.Taxable.Sum() + saga.SubTotalYearToDate - saga.Application.Payroll.Values.MedicarePlusMinimumWageBase)*
                    saga.Application.Payroll.Values.MedicarePlusPerc)/100).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
            }

            return 0.0M;
        }
    }
}
