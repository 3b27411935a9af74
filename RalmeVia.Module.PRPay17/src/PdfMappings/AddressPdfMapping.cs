/*
 * Builds the field map for an address-only page, adding the sample watermark when the e-file
 * confirmation number is blank or a watermark is forced, then the name, both address lines and
 * city-state-zip.
 */
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    internal static class AddressPdfMapping
    {
        public static MapDefinitions GetMaps(AddressPdf pdf)
        {
            var m = new MapDefinitions();

            if (string.IsNullOrWhiteSpace(pdf.EFileConfirmationNumber) || pdf.ForceWatermark)
            {
                m.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            }

            m.Add("EMPLOYEENAME", pdf.FullName)
            .Add("EMPLOYEEADDRESS1", pdf.Address1)
            .Add("EMPLOYEEADDRESS2", pdf.Address2)
            .Add("EMPLOYEECSZ", pdf.CityStateZip);

            return m;
        }
    }
}
