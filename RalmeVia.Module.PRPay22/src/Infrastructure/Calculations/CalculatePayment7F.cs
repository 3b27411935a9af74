/*
 * Fills in the paid totals of an I480_7F informative, using a year-to-date figure obtained by
 * running Payment7FCalculateYTDSaga through the static Bus.
 */
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.Models.Payment;
using RalmeVia.Utils.Helpers;
using simplyCQRS;
using System;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculatePayment7F
    {
        /// <summary>
        /// Injected helper used to total the AmountPaid object.
        /// </summary>
        private readonly IMathHelper _mathHelper;

        public CalculatePayment7F(IMathHelper mathHelper)
        {
            _mathHelper = mathHelper;
        }

        /// <summary>
        /// Mutates and returns the informative passed in. AmountPaid.Total must be set before
        /// SubYTDPaidTotal, which subtracts it. Example: a year-to-date total of 1000 and a current
        /// total of 200 give a SubYTDPaidTotal of 800.
        /// </summary>
        public I480_7F CalculateTotals(string contractorId, DateTime payDate, I480_7F informative)
        {
            var ytdAmountPaid = CalculateYearToDate(contractorId, payDate);

            informative.AmountPaid.Total = _mathHelper.GetSumOfDecimals(informative.AmountPaid);
            informative.YTDPaidTotal = ytdAmountPaid.Total;
            informative.SubYTDPaidTotal = informative.YTDPaidTotal - informative.AmountPaid.Total;

            return informative;
        }

        /// <summary>
        /// Hands the contractor and pay date to the saga and returns its PaymentYearSumation.
        /// </summary>
        public PaymentYearSumation CalculateYearToDate(string contractorId, DateTime payDate)
        {
            var saga = new Payment7FCalculateYTDSaga()
            {
                ContractorId = contractorId,
                PayDate = payDate
            };

            return Bus.Execute<PaymentYearSumation>(saga);
        }
    }
}
