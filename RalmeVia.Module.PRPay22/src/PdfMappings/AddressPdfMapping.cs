/*
 * Builds the field map for an employee address PDF: the name and address fields, plus a sample
 * watermark whenever there is no e-file confirmation number or one is forced.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class AddressPdfMapping
    {
        public static MapDefinitions GetMaps(AddressPdf pdf)
        {
            var maps = new MapDefinitions();
            if (string.IsNullOrWhiteSpace(pdf.EFileConfirmationNumber) || pdf.ForceWatermark)
                maps.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            maps.Add("EMPLOYEENAME", pdf.FullName)
                .Add("EMPLOYEEADDRESS1", pdf.Address1)
                .Add("EMPLOYEEADDRESS2", pdf.Address2)
                .Add("EMPLOYEECSZ", pdf.CityStateZip);
            return maps;
        }
    }
}
