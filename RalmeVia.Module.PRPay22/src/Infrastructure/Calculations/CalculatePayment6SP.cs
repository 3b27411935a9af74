/*
 * Fills the totals of an I480_6SP informative the same way the 6B calculation does, and adds a
 * third year-to-date figure for services. That figure is taken from the saga result's Services
 * value, and its sub-total removes this payment's four service payment amounts. Payment totals
 * come from IMathHelper, and year-to-date values come from a Payment6SPCalculateYTDSaga run
 * through the static Bus. The informative is updated in place and returned.
 */
using RalmeVia.Utils.Helpers;
using System;
using System.Data.SqlClient;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    using CQRS.Sagas;
    using Data.Entities.PaymentTypes;
    using Mappings.Resolvers.Payment;
    using Models.Payment;
    using simplyCQRS;

    public class CalculatePayment6SP
    {
        private readonly IMathHelper _mathHelper;

        public CalculatePayment6SP(IMathHelper mathHelper)
        {
            this._mathHelper = mathHelper;
        }

        /// <summary>
        /// Both Total fields must be assigned before the sub-YTD lines read them.
        /// </summary>
        public I480_6SP CalculateTotals(string contractorId, DateTime payDate, I480_6SP informative)
        {
            PaymentYearSumation ytd = this.CalculateYearToDate(contractorId, payDate);

            informative.AmountPaid.Total = this._mathHelper.GetSumOfDecimals(informative.AmountPaid, 0.00M);
            informative.AmountWithheld.Total = this._mathHelper.GetSumOfDecimals(informative.AmountWithheld, 0.00M);

            informative.YTDWithheldTotal = ytd.Withheld;
            informative.YTDPaidTotal = ytd.Total;
            informative.YTDServicesTotal = ytd.Services;

            informative.SubYTDPaidTotal = informative.YTDPaidTotal - informative.AmountPaid.Total;
            informative.SubYTDWithheldTotal = informative.YTDWithheldTotal - informative.AmountWithheld.Total;
            // Only the four service fields are subtracted, not AmountPaid.Total. For example,
            // YTDServicesTotal 5000 with service payments of 300, 0, 200 and 0 gives 4500.
            informative.SubYTDServicesTotal = informative.YTDServicesTotal 
                - informative.AmountPaid.PaymentsServicesIndividualsNotWithholding 
                - informative.AmountPaid.PaymentsServicesCorporationsPartnerships
                - informative.AmountPaid.PaymentsServicesIndividualsWithholding
                - informative.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding;

            return informative;
        }

        /// <summary>
        /// Returns the bus result without checking it; CalculateTotals reads its Withheld, Total
        /// and Services values.
        /// </summary>
        public PaymentYearSumation CalculateYearToDate(string contractorId, DateTime payDate)
        {
            Payment6SPCalculateYTDSaga saga = new Payment6SPCalculateYTDSaga()
            {
                ContractorId = contractorId,
                PayDate = payDate
            };

            return  Bus.Execute<PaymentYearSumation>(saga);
        }
    }
}
