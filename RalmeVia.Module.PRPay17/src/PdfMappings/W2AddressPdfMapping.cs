/*
 * Builds the same four address fields as AddressPdfMapping but reads them from the employee
 * properties of a W2Pdf, with the same watermark rule: blank confirmation number or forced
 * watermark.
 */
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    internal static class W2AddressPdfMapping
    {
        public static MapDefinitions GetMaps(W2Pdf pdf)
        {
            var m = new MapDefinitions();

            if (string.IsNullOrWhiteSpace(pdf.EFileConfirmationNumber) || pdf.ForceWatermark)
            {
                m.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            }

            m.Add("EMPLOYEENAME", pdf.EmployeeFullName)
            .Add("EMPLOYEEADDRESS1", pdf.EmployeeAddress1)
            .Add("EMPLOYEEADDRESS2", pdf.EmployeeAddress2)
            .Add("EMPLOYEECSZ", pdf.EmployeeCityStateZip);

            return m;
        }
    }
}
