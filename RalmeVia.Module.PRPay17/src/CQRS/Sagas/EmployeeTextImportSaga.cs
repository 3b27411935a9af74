/*
 * Holds the input for an employee text import: a logger, the parsed raw rows, and whether existing
 * employees are skipped.
 */
using System.Collections.Generic;
using RalmeVia.Logging;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay17.Data.FileStructure;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class EmployeeTextImportSaga : ISaga
    {
        public ILogger Logger { get; set; }
        public List<EmployeeTextImportStructure> RawEmployees { get; set; }
        public bool SkipExistingEmployees { get; set; }
    }
}
