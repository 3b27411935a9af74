/*
 * Reads the company export layout and collects any surplus trailing columns into an optional
 * array.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    [DelimitedRecordAttribute(",")]
    public class CompanyTextImportStructure : CompanyTextExportStructure
    {

        [FieldOptional]
        public string[] AdditionalGarbage;

    }

}
