/*
 * Fills the computed totals of an I480_6B informative. The current payment's paid and withheld
 * totals come from IMathHelper. The contractor's year-to-date figures come from a
 * Payment6BCalculateYTDSaga run through the static Bus. The informative passed in is changed in
 * place and returned.
 */
using RalmeVia.Utils.Helpers;
using System;
using System.Data.SqlClient;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    using CQRS.Sagas;
    using Data.Entities.PaymentTypes;
    using Models.Payment;
    using simplyCQRS;

    public class CalculatePayment6B
    {
        private readonly IMathHelper _mathHelper;

        public CalculatePayment6B(IMathHelper mathHelper)
        {
            this._mathHelper = mathHelper;
        }

        /// <summary>
        /// The sub-YTD values are YTD minus this payment's totals, so both Total fields must be set
        /// before them. For example, YTDPaidTotal 1000 with AmountPaid.Total 200 gives
        /// SubYTDPaidTotal 800.
        /// </summary>
        public I480_6B CalculateTotals(string contractorId, DateTime payDate, I480_6B informative)
        {
            PaymentYearSumation ytd = this.CalculateYearToDate(contractorId, payDate);

            informative.AmountPaid.Total = this._mathHelper.GetSumOfDecimals(informative.AmountPaid, 0.00M);
            informative.AmountWithheld.Total = this._mathHelper.GetSumOfDecimals(informative.AmountWithheld, 0.00M);

            informative.YTDWithheldTotal = ytd.Withheld;
            informative.YTDPaidTotal = ytd.Total;

            informative.SubYTDPaidTotal = informative.YTDPaidTotal - informative.AmountPaid.Total;
            informative.SubYTDWithheldTotal = informative.YTDWithheldTotal - informative.AmountWithheld.Total;

            return informative;
        }

        /// <summary>
        /// Builds the saga from contractorId and payDate and returns the bus result unchanged.
        /// </summary>
        public PaymentYearSumation CalculateYearToDate(string contractorId, DateTime payDate)
        {
            Payment6BCalculateYTDSaga saga = new Payment6BCalculateYTDSaga()
            {
                ContractorId = contractorId,
                PayDate = payDate
            };

            return Bus.Execute<PaymentYearSumation>(saga);
        }
    }
}
