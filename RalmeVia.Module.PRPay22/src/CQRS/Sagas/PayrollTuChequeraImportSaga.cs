/*
 * Input for a TuChequera payroll import: the raw rows, a progress logger and the id of the company
 * receiving them.
 */
using System.Collections.Generic;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
  internal class PayrollTuChequeraImportSaga : ISaga
  {
    public List<PayrollTuChequeraImportStructure> RawPayrolls { get; set; }
    public ILogger Logger { get; set; }
    public string CompanyId { get; set; }
  }
}
