/*
 * Saga message carrying the raw PayrollTextImportStructure rows to import and the ILogger to
 * report through.
 */
using System.Collections.Generic;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollTextImportSaga : ISaga
    {
        public List<PayrollTextImportStructure> RawPayrolls { get; set; }
        public ILogger Logger { get; set; }
    }

    
}
