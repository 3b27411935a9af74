/*
 * Reads the contractor export layout and collects any surplus trailing columns into an optional
 * array.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    [DelimitedRecordAttribute(",")]
    public class ContractorTextImportStructure : ContractorTextExportStructure
    {

        [FieldOptional]
        public string[] AdditionalGarbage;

    }

}
