/*
 * Adds a text transaction id column after every column inherited from PayrollTextExportStructure.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    public class PayrollTuChequeraExportStructure : PayrollTextExportStructure
    {
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string TuChequeraTransactionId;
    }
}
