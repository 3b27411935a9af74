/*
 * Reads the TuChequera payment layout and gathers any columns past the transaction id into an
 * optional array.
 */
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    [DelimitedRecord(",")]
    internal class PaymentI480_6ABTuChequeraImportStructure : PaymentI480_6ABTuChequeraExportStructure
    {
        [FieldOptional]
        public string[] AdditionalGarbage;
    }
}
