/*
 * Fills the totals of an I480_7G informative: the current amount total, a year-to-date total
 * returned by a saga, and the year-to-date total less the current amount.
 */
namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    using System;
    using CQRS.Sagas;
    using Data.Entities.PaymentTypes;
    using Models.Payment;
    using simplyCQRS;
    using RalmeVia.Utils.Helpers;

    public class CalculatePayment7G
    {
        private readonly IMathHelper _mathHelper;

        public CalculatePayment7G(IMathHelper mathHelper)
        {
            _mathHelper = mathHelper;
        }

        /// <summary>
        /// Example: a year-to-date total of 10,000 and a current total of 1,500 give
        /// SubYTDPaidTotal 8,500. The passed informative is changed and returned.
        /// </summary>
        public I480_7G CalculateTotals(string contractorId, DateTime payDate, I480_7G informative)
        {
            var yearToDate = CalculateYearToDate(contractorId, payDate);

            informative.AmountPaid.Total = _mathHelper.GetSumOfDecimals(informative.AmountPaid);
            informative.YTDPaidTotal = yearToDate.Total;
            informative.SubYTDPaidTotal = informative.YTDPaidTotal - informative.AmountPaid.Total;

            return informative;
        }

        /// <summary>
        /// Sends a Payment7GCalculateYTDSaga for this contractor and pay date through Bus.Execute
        /// and returns its PaymentYearSumation.
        /// </summary>
        public PaymentYearSumation CalculateYearToDate(string contractorId, DateTime payDate)
        {
            var calculatePayment7GCalculateYTDSaga = new Payment7GCalculateYTDSaga
            {
                ContractorId = contractorId,
                PayDate = payDate
            };

            return Bus.Execute<PaymentYearSumation>(calculatePayment7GCalculateYTDSaga);
        }
    }
}
