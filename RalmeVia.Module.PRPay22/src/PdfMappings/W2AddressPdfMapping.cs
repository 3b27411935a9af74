/*
 * Builds the field map for an address block from a W2Pdf: the conditional _SAMPLE entry followed
 * by the employee's full name and three address lines, passed through unchanged.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings {
    internal static class W2AddressPdfMapping {
        public static MapDefinitions GetMaps(W2Pdf pdf) {
            var definitions = new MapDefinitions();

            // The _SAMPLE condition here is the same one used by the full W2 and the correction
            // mappings.
            if (string.IsNullOrWhiteSpace(pdf.EFileConfirmationNumber) || pdf.ForceWatermark) {
                definitions.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            }

            definitions.Add("EMPLOYEENAME", pdf.EmployeeFullName)
                .Add("EMPLOYEEADDRESS1", pdf.EmployeeAddress1)
                .Add("EMPLOYEEADDRESS2", pdf.EmployeeAddress2)
                .Add("EMPLOYEECSZ", pdf.EmployeeCityStateZip);

            return definitions;
        }
    }
}
