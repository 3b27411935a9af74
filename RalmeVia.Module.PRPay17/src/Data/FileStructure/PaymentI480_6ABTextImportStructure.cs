/*
 * Reads the payment export layout and gathers any extra trailing columns into an optional array.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    [DelimitedRecordAttribute(",")]
    public sealed class PaymentI480_6ABTextImportStructure : PaymentI480_6ABTextExportStructure
    {

        [FieldOptional]
        public string[] AdditionalGarbage;

    }

}
