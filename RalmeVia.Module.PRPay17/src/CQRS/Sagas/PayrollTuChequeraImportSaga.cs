/*
 * Carries the input of a TuChequera payroll import: the parsed payroll rows, a logger for progress
 * messages, and the id of the company the payrolls belong to.
 */
using System.Collections.Generic;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.CQRS.Aggregates;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Client;
using AutoMapper;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    internal class PayrollTuChequeraImportSaga : ISaga
    {
        public List<PayrollTuChequeraImportStructure> RawPayrolls { get; set; }
        public ILogger Logger { get; set; }
        public string CompanyId { get; set; }
    }
}
