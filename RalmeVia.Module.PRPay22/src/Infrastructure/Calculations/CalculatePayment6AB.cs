using System;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Models.Payment;
using RalmeVia.Utils.Helpers;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculatePayment6AB
    {
        private readonly IMathHelper _mathHelper;

        public CalculatePayment6AB(IMathHelper mathHelper)
        {
            _mathHelper = mathHelper;
        }

        /// <summary>
        /// Take a newly created or previously saved informative and calculate the needed totals
        /// </summary>
        /// <param name="informative"></param>
        /// <returns></returns>
        public I480_6AB CalculateTotals(string contractorId, DateTime payDate, I480_6AB informative)
        {
            //get totalling sums first
            var totals = CalculateYearToDate(contractorId, payDate);
                
            //calcs
            informative.AmountPaid.Total = _mathHelper.GetSumOfDecimals(informative.AmountPaid, 0); //col b
            informative.AmountWithheld.Total = _mathHelper.GetSumOfDecimals(informative.AmountWithheld, 0); //col c

            //total
            informative.YTDServicesTotal = totals.Services;
            // Here the services subtotal removes both individual and corporation payments from
            // this filing.
            informative.SubYTDServicesTotal = informative.YTDServicesTotal - informative.AmountPaid.PaymentsIndividual - informative.AmountPaid.PaymentsCorporation;
            informative.YTDWithheldTotal = totals.Withheld;
            informative.YTDPaidTotal = totals.Total;
            // Example: YTD 12,000 with 2,000 paid on this filing gives 10,000 before it.
            informative.SubYTDPaidTotal = informative.YTDPaidTotal - informative.AmountPaid.Total;
                
            return informative;

        }

        /// <summary>
        /// Retrieve the year to date payment sums for a contractor up to the given pay date
        /// </summary>
        /// <returns></returns>
        public PaymentYearSumation CalculateYearToDate(string contractorId, DateTime payDate)
        {
            // Uses the 6AB saga; totals come from stored payments up to the pay date.
            return Bus.Execute<PaymentYearSumation>(new Payment6ABCalculateYTDSaga { ContractorId = contractorId, PayDate = payDate });
        }
    }
}
