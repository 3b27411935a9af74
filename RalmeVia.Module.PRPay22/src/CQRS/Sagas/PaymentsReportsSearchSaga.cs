/*
 * Defines search criteria and a result shape for payment reports. Criteria cover a company,
 * optional contractor ids, an informative type, a business unit and a pay-date range. The result
 * pairs a page of report rows with an overall count.
 */
using System;
using System.Collections.Generic;
using Raven.Client.Linq;
using simplyCQRS;
using System.Linq.Expressions;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Reports.Contractor;
using Raven.Abstractions.Data;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Data.Transformers;
using RalmeVia.Module.PRPay22.Models.Payment;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class PaymentsReportsSearchSaga : ISaga
    {
        public string CompanyId { get; set; }
        public string[] ContractorsIds { get; set; }
        public Data.Enums.InformativeType InformativeTypeId { get; set; }
        public string BusinessUnit { get; set; }
        /// <summary>
        /// The start of the range is nullable, so it can be left open. The end of the range is
        /// required.
        /// </summary>
        public DateTime? PayDateFrom { get; set; }
        public DateTime PayDateTo { get; set; }
    }

    public class PaymentsReportsSearchSagaResult
    {
        public IList<PaymentReportModel> PaymentsReport { get; set; }
        /// <summary>
        /// This is a long count, separate from PaymentsReport, so it can exceed the number of rows
        /// in the list.
        /// </summary>
        public long Total { get; set; }
    }
}
