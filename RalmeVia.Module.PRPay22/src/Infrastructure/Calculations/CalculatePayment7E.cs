/*
 * Fills the running totals on a 7E informative. It sets the payment's own paid total with the
 * injected math helper, gets the contractor's year-to-date figure by executing a saga on the bus,
 * and derives the year-to-date amount without this payment. CalculateTotals changes the
 * informative it is given and returns that same instance.
 */
using System;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Models.Payment;
using RalmeVia.Utils.Helpers;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculatePayment7E
    {
        /// <summary>
        /// Injected through the constructor; it computes the paid total from the AmountPaid object.
        /// </summary>
        private readonly IMathHelper _mathHelper;

        public CalculatePayment7E(IMathHelper mathHelper)
        {
            _mathHelper = mathHelper;
        }

        /// <summary>
        /// AmountPaid.Total has to be set before the subtraction below, since SubYTDPaidTotal is
        /// derived from it; the year-to-date lookup does not depend on it.
        /// </summary>
        public I480_7E CalculateTotals(string contractorId, DateTime payDate, I480_7E informative)
        {
            var paymentYearSumation = CalculateYearToDate(contractorId, payDate);
            informative.AmountPaid.Total = _mathHelper.GetSumOfDecimals(
                                               informative.AmountPaid, 0);
            informative.YTDPaidTotal = paymentYearSumation.Total;
            // For example, a year-to-date total of 5,000 and a paid total of 1,200 for this
            // payment give 3,800.
            informative.SubYTDPaidTotal = informative.YTDPaidTotal - informative.AmountPaid.Total;
            return informative; 
        }

        /// <summary>
        /// Executes the saga synchronously on the bus and returns its PaymentYearSumation; the
        /// contractor id and pay date are its only inputs.
        /// </summary>
        public PaymentYearSumation CalculateYearToDate(string contractorId, DateTime payDate)
        {
            return Bus.Execute<PaymentYearSumation>(new Payment7ECalculateYTDSaga
                                                        {
                                                            ContractorId = contractorId,
                                                            PayDate = payDate
                                                        });
        }
    }
}
