/*
 * Fills in the total and year-to-date fields of I480_6C and I480_6AB payment records for a
 * contractor. Each calculator sums the paid and withheld amounts with the injected math helper. It
 * then fetches year-to-date sums by running Payment6ABCalculateYTDSaga on the bus and writes the
 * results into the record it was given, which it also returns.
 */
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Helpers;
using System;
using simplyCQRS;
using RalmeVia.Module.PRPay17.CQRS.Sagas;

namespace RalmeVia.Module.PRPay17.Infrastructure.Calculations
{
    public class CalculatePayment6C
    {
        private readonly IMathHelper _mathHelper;

        public CalculatePayment6C(IMathHelper mathHelper)
        {
            _mathHelper = mathHelper;
        }

        public I480_6C CalculateTotals(string contractorId, DateTime payDate, I480_6C informative)
        {
            var year = CalculateYearToDate(contractorId, payDate);

            // This must be set before SubYTDPaidTotal below subtracts it.
            informative.AmountPaid.Total = _mathHelper.GetSumOfDecimals(informative.AmountPaid);
            informative.AmountWithheld.Total = _mathHelper.GetSumOfDecimals(informative.AmountWithheld);
            // The Sub values take this payment's amount away from the year-to-date figure.
            informative.SubYTDServicesTotal = year.Services - informative.AmountPaid.ServicesRenderedIndependentContractors;
            informative.YTDServicesTotal = year.Services;
            informative.SubYTDPaidTotal = year.Total - informative.AmountPaid.Total;
            informative.YTDPaidTotal = year.Total;

            return informative;
        }

        /// <summary>
        /// Runs the saga through the static Bus on every call, with no caching, and returns its
        /// year-to-date services and total sums.
        /// </summary>
        public PaymentYearSumation CalculateYearToDate(string contractorId, DateTime payDate)
        {
            return Bus.Execute<PaymentYearSumation>(new Payment6ABCalculateYTDSaga { ContractorId = contractorId, PayDate = payDate });
        }
    }

    public class CalculatePayment6AB
    {
        private readonly IMathHelper _mathHelper;

        public CalculatePayment6AB(IMathHelper mathHelper)
        {
            _mathHelper = mathHelper;
        }

        public I480_6AB CalculateTotals(string contractorId, DateTime payDate, I480_6AB informative)
        {
            var year = CalculateYearToDate(contractorId, payDate);

            // The totals are set first because SubYTDPaidTotal subtracts AmountPaid.Total.
            informative.AmountPaid.Total = _mathHelper.GetSumOfDecimals(informative.AmountPaid);
            informative.AmountWithheld.Total = _mathHelper.GetSumOfDecimals(informative.AmountWithheld);
            informative.YTDServicesTotal = year.Services;
            // Example: 5,000.00 of year services with 1,000.00 of individual and 200.00 of
            // corporation payments gives 3,800.00.
            informative.SubYTDServicesTotal = informative.YTDServicesTotal - informative.AmountPaid.PaymentsIndividual -
                                              informative.AmountPaid.PaymentsCorporation;
            informative.YTDPaidTotal = year.Total;
            informative.SubYTDPaidTotal = informative.YTDPaidTotal - informative.AmountPaid.Total;

            return informative;
        }

        public PaymentYearSumation CalculateYearToDate(string contractorId, DateTime payDate)
        {
            return Bus.Execute<PaymentYearSumation>(new Payment6ABCalculateYTDSaga { ContractorId = contractorId, PayDate = payDate });
        }
    }
}
