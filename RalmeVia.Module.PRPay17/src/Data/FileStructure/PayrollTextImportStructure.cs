/*
 * Reads the inherited comma-separated payroll columns and gathers any extra trailing columns into
 * an optional array.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    [DelimitedRecord(",")]
    public class PayrollTextImportStructure : PayrollTextExportStructure
    {
        [FieldOptional]
        public string[] AdditionalGarbage;
    }
}
