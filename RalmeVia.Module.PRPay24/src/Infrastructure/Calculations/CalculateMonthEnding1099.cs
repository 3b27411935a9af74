/*
 * Fills the running totals on two kinds of contractor payment informative. Each calculator gets
 * the contractor's year-to-date services, paid and withheld sums by executing a saga on the bus
 * for the pay date. It then sums the paid and withheld amount groups with the injected math helper
 * and writes the results onto the same informative object it returns. The Sub totals are the
 * year-to-date figures minus the amounts on this informative.
 */
using RalmeVia.Module.PRPay24.Data.Entities;
using RalmeVia.Module.PRPay24.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay24.Models.Payment;
using RalmeVia.Module.PRPay24.Models.Payroll;
using RalmeVia.Utils.Helpers;
using System;
using RalmeVia.Module.PRPay24.CQRS.Sagas;

namespace RalmeVia.Module.PRPay24.Infrastructure.Calculations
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
            var yearSumation = CalculateYearToDate(contractorId, payDate);

            // The paid total must be set before SubYTDPaidTotal is derived from it below.
            informative.AmountPaid.Total = _mathHelper.GetSumOfDecimals(informative.AmountPaid);
            informative.AmountWithheld.Total = _mathHelper.GetSumOfDecimals(informative.AmountWithheld);
            // Example: year-to-date services of 12,000 and 2,000 of services in this payment give
            // a SubYTDServicesTotal of 10,000.
            informative.SubYTDServicesTotal = yearSumation.Services - informative.AmountPaid.ServicesRenderedIndependentContractors;
            informative.YTDServicesTotal = yearSumation.Services;
            informative.SubYTDPaidTotal = yearSumation.Total - informative.AmountPaid.Total;
            informative.YTDPaidTotal = yearSumation.Total;
            informative.YTDWithheldTotal = yearSumation.Withheld;

            return informative;
        }

        public PaymentYearSumation CalculateYearToDate(string contractorId, DateTime payDate)
        {
            // Each call sends a new saga request carrying the contractor and pay date and returns
            // the summed figures.
            return simplyCQRS.Bus.Execute<PaymentYearSumation>(new Payment6CCalculateYTDSaga
            {
                ContractorId = contractorId,
                PayDate = payDate
            });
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
            var yearSumation = CalculateYearToDate(contractorId, payDate);

            // The paid total is needed before SubYTDPaidTotal is computed from it.
            informative.AmountPaid.Total = _mathHelper.GetSumOfDecimals(informative.AmountPaid);
            informative.AmountWithheld.Total = _mathHelper.GetSumOfDecimals(informative.AmountWithheld);
            informative.YTDServicesTotal = yearSumation.Services;
            // Here both individual and corporation payments are taken off the year-to-date
            // services, e.g. 9,000 less 1,000 and 500 gives 7,500.
            informative.SubYTDServicesTotal = informative.YTDServicesTotal - informative.AmountPaid.PaymentsIndividual - informative.AmountPaid.PaymentsCorporation;
            informative.YTDWithheldTotal = yearSumation.Withheld;
            informative.YTDPaidTotal = yearSumation.Total;
            informative.SubYTDPaidTotal = informative.YTDPaidTotal - informative.AmountPaid.Total;
            return informative;
        }

        public PaymentYearSumation CalculateYearToDate(string contractorId, DateTime payDate)
        {
            return simplyCQRS.Bus.Execute<PaymentYearSumation>(new Payment6ABCalculateYTDSaga
            {
                ContractorId = contractorId,
                PayDate = payDate
            });
        }
    }
}
