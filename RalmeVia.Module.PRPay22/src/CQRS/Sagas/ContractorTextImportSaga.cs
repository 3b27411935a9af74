/*
 * Holds the input of a contractor text import as a saga message: the parsed contractor records, a
 * logger for import messages, and a SkipExistingContractors flag set by the caller.
 */
using System.Collections.Generic;
using AutoMapper;
using Newtonsoft.Json;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils.Helpers;
using Raven.Abstractions.Data;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class ContractorTextImportSaga : ISaga
    {
        /// <summary>
        /// Custom logger for the imports
        /// </summary>
        public ILogger Logger { get; set; }

        /// <summary>
        /// The contractors to import
        /// </summary>
        public List<ContractorTextImportStructure> RawContractors { get; set; }

        public bool SkipExistingContractors { get; set; }
    }
}
