using System;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Models.Payment;
using RalmeVia.Utils.Helpers;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculatePayment6C
    {
        private readonly IMathHelper _mathHelper;

        public CalculatePayment6C(IMathHelper mathHelper)
        {
            _mathHelper = mathHelper;
        }

        /// <summary>
        /// Take a newly created or previously saved informative for 6C and calculated the needed totals
        /// </summary>
        /// <param name="informative">loaded filing</param>
        /// <returns></returns>
        public I480_6C CalculateTotals(string contractorId, DateTime payDate, I480_6C informative)
        {
            //get totalling sums first
            var totals = CalculateYearToDate(contractorId, payDate);

            //calcs
            informative.AmountPaid.Total = _mathHelper.GetSumOfDecimals(informative.AmountPaid, 0); //col b
            // The second argument 0 is passed to the same helper for both the paid and withheld
            // columns.
            informative.AmountWithheld.Total = _mathHelper.GetSumOfDecimals(informative.AmountWithheld, 0); //col c

            //totals
            informative.SubYTDServicesTotal = totals.Services - informative.AmountPaid.ServicesRenderedIndependentContractors; //misc services
            informative.YTDServicesTotal = totals.Services; //misc services
            // Assumes the YTD total already includes this filing's amount.
            informative.SubYTDPaidTotal = totals.Total - informative.AmountPaid.Total;
            informative.YTDPaidTotal = totals.Total;
            informative.YTDWithheldTotal = totals.Withheld;

            return informative;
        }

        /// <summary>
        /// Retrieve the year to date payment sums for a contractor up to the given pay date
        /// </summary>
        /// <returns></returns>
        public PaymentYearSumation CalculateYearToDate(string contractorId, DateTime payDate)
        {
            // Runs synchronously through the CQRS bus and blocks until the saga returns the sums.
            return Bus.Execute<PaymentYearSumation>(new Payment6CCalculateYTDSaga { ContractorId = contractorId, PayDate = payDate });
        }
    }
}
