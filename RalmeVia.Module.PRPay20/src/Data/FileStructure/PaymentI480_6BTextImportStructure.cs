/*
 * Import record for the 6B layout: every column of PaymentI480_6BTextExportStructure, plus an
 * optional array for leftover values.
 */
using FileHelpers;
using RalmeVia.Module.PRPay20.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay20.Data.FileStructure
{
    [DelimitedRecord(",")]
    public sealed class PaymentI480_6BTextImportStructure : PaymentI480_6BTextExportStructure
    {
        [FieldOptional] 
        public string[] AdditionalGarbage;
    }
}
