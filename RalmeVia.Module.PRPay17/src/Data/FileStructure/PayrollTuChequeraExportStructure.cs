/*
 * Adds one trailing text column for the transaction id after all the inherited payroll columns,
 * and keeps it as a string.
 */
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    [DelimitedRecord(",")]
    public class PayrollTuChequeraExportStructure : PayrollTextExportStructure
    {
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string TuChequeraTransactionId;
    }
}
