/*
 * Reads the payroll TuChequera layout and gathers any columns past the transaction id into an
 * optional array.
 */
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    [DelimitedRecord(",")]
    internal class PayrollTuChequeraImportStructure : PayrollTuChequeraExportStructure
    {
        [FieldOptional]
        public string[] AdditionalGarbage;
    }
}
