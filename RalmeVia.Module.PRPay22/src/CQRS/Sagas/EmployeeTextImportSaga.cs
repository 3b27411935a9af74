/*
 * Carries parsed employee import records, a logger, and a flag telling the handler whether to skip
 * employees that already exist.
 */
using System.Collections.Generic;
using RalmeVia.Logging;
using simplyCQRS.Saga;

using RalmeVia.Module.PRPay22.Data.FileStructure.Import;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class EmployeeTextImportSaga : ISaga
    {
        public ILogger Logger { get; set; }

        public List<EmployeeTextImportStructure> RawEmployees { get; set; }

        public bool SkipExistingEmployees { get; set; }
    }
}
