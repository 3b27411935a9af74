/*
 * Builds the list of field values for a quarterly chauffeurs' insurance PDF form from a
 * ChauffeursInsurancePdf. GetMaps chains Add and AddCheckbox calls on a single MapDefinitions,
 * pairing each form field name with a string or a boolean. The header fields come from the tax
 * report and its company information. Next come up to ten driver rows, then the company city,
 * state and zip line, and last the self-employed block. The private helpers format SSNs and driver
 * names for the rows, and every row's fields are guarded by a Details.Count test, so a short list
 * leaves the rest of the form blank.
 */
using RalmeVia.Module.PRPay15.Extensions.Enums;
using PdfEngine;
using RalmeVia.Module.PRPay15.Models;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using System;
using System.Diagnostics.CodeAnalysis;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    /// <summary>
    /// Stateless static class, so concurrent calls are independent; all input comes from the pdf
    /// argument.
    /// </summary>
    internal static class ChauffeursInsurancePdfMapping
    {
        /// <summary>
        /// Expects pdf.TaxReport, its CompanyInformation and QuarterChauffeurInsurance to be
        /// non-null, because several fields read them without a check. The form has ten driver
        /// rows; details past index 9 are not mapped. Row 1 checks for an empty SSN, and rows
        /// 2 to 10 print blank for a blank or non-digit SSN.
        /// </summary>
        public static MapDefinitions GetMaps( ChauffeursInsurancePdf pdf )
        {

            // A fresh map per call, so field values never carry over from one form to the next.
            var maps = new MapDefinitions();

            maps.Add( "_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty ).
                AddCheckbox( "Q1", pdf.TaxReport.Quarter == 1 ).
                AddCheckbox( "Q2", pdf.TaxReport.Quarter == 2 ).
                AddCheckbox( "Q3", pdf.TaxReport.Quarter == 3 ).
                AddCheckbox( "Q4", pdf.TaxReport.Quarter == 4 ).
                Add( "COMPANY", pdf.TaxReport.CompanyInformation.CompanyName ).
                AddCheckbox( "ADDRESSCHANGE_Y", pdf.TaxReport.CompanyInformation.AddressChange ).
                Add( "QUARTERENDED", pdf.TaxReport.QuarterEnd ).
                Add( "REF_NO", (pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance != null ? "REF: " + pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance.ReferenceNo : string.Empty) ).
                Add( "SECONDACCTNO", pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance != null ? pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance.AccountNo : string.Empty ).
                Add( "ADDRESS", pdf.TaxReport.CompanyInformation != null ?  pdf.TaxReport.CompanyInformation.PostalAddress.Street : string.Empty ).
                Add( "ADDRESS2", pdf.TaxReport.CompanyInformation != null ? pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization : string.Empty ).
                Add( "CH_RECIPT1", pdf.TaxReport.HaveCreditMemo ? string.Format( "RECIBO: {0}, EXCESO: {1}", pdf.TaxReport.ReceiptNumber, pdf.TaxReport.ExcessPaid.ToString("##,###.00") ) : string.Empty ).
                Add( "CH_DETAIL", pdf.TaxReport.HaveCreditMemo ? string.Format("Ver Detalle") : string.Empty ).
                Add( "CH_DETAIL2", pdf.TaxReport.HaveCreditMemo ? string.Format( "DETALLE" ) : string.Empty ).
                Add( "CH_RECIPT2",  pdf.TaxReport.HaveCreditMemo ? string.Format( "RECIBO: {0} ", pdf.TaxReport.ReceiptNumber ) : string.Empty ).
                Add( "CH_EXCES", pdf.TaxReport.HaveCreditMemo ? string.Format( "EXCESO: {0} ", pdf.TaxReport.ExcessPaid.ToString("##,###.00") ) : string.Empty ).
                Add( "CH_WEEKS", pdf.TaxReport.TotalWeeksPaid.ToString() ).
                Add( "CH_DUE", pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance.HasPrivateChauffeurPlan ? pdf.InsurancePolicyNoMsg:  string.Format( "{0:0.00}", pdf.TaxReport.TotalTaxDue ) ).
                Add( "CH_PAID", string.Format( "{0:0.00}", pdf.TaxReport.PaymentAmount ) ).
                Add( "_emp", pdf.TaxReport.CompanyInformation.Contact != null ?  pdf.TaxReport.CompanyInformation.Contact.CompleteName : string.Empty ).
                Add( "SIGN_TITLE", pdf.TaxReport.CompanyInformation.Contact != null ?  pdf.TaxReport.CompanyInformation.Contact.Title : string.Empty ).
                Add( "PHONE", pdf.TaxReport.CompanyInformation.Contact != null ? pdf.TaxReport.CompanyInformation.Contact.MainPhone.PhoneFormat() : string.Empty ).
                Add( "SIGN_DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty ).
                Add( "EMP11", pdf.TaxReport.Details.Count > 0 && !string.IsNullOrEmpty(pdf.TaxReport.Details[0].SSN) ?
                             string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[0].SSN )) :
                             string.Empty ).
                Add( "EMP12", pdf.TaxReport.Details.Count > 0 ? GetFirstLineText(pdf.TaxReport.Details[0]) : string.Empty ).
                Add( "EMP13", pdf.TaxReport.Details.Count > 0 ? pdf.TaxReport.Details[0].LicenseNumber : string.Empty ).
                Add( "EMP14", pdf.TaxReport.Details.Count > 0 ? (pdf.TaxReport.Details[0].Weeks == 0 ? string.Empty : pdf.TaxReport.Details[0].Weeks.ToString()) : string.Empty ).
                Add( "EMP21", pdf.TaxReport.Details.Count > 1 ? FormatSsn(pdf.TaxReport.Details[1].SSN)  : string.Empty ).
                Add( "EMP22", pdf.TaxReport.Details.Count > 1 ? FormatCompleteName( pdf.TaxReport.Details[1] ) : string.Empty ).
                Add( "EMP23", pdf.TaxReport.Details.Count > 1 ? pdf.TaxReport.Details[1].LicenseNumber : string.Empty ).
                Add( "EMP24", pdf.TaxReport.Details.Count > 1 ? pdf.TaxReport.Details[1].Weeks.ToString() : string.Empty ).
                Add( "EMP31", pdf.TaxReport.Details.Count > 2 ? FormatSsn(pdf.TaxReport.Details[2].SSN) : string.Empty ).
                Add( "EMP32", pdf.TaxReport.Details.Count > 2 ? FormatCompleteName( pdf.TaxReport.Details[2] ) : string.Empty ).
                Add( "EMP33", pdf.TaxReport.Details.Count > 2 ? pdf.TaxReport.Details[2].LicenseNumber : string.Empty ).
                Add( "EMP34", pdf.TaxReport.Details.Count > 2 ? pdf.TaxReport.Details[2].Weeks.ToString() : string.Empty ).
                Add( "EMP41", pdf.TaxReport.Details.Count > 3 ? FormatSsn(pdf.TaxReport.Details[3].SSN) : string.Empty ).
                Add( "EMP42", pdf.TaxReport.Details.Count > 3 ? FormatCompleteName( pdf.TaxReport.Details[3] ) : string.Empty ).
                Add( "EMP43", pdf.TaxReport.Details.Count > 3 ? pdf.TaxReport.Details[3].LicenseNumber : string.Empty ).
                Add( "EMP44", pdf.TaxReport.Details.Count > 3 ? pdf.TaxReport.Details[3].Weeks.ToString() : string.Empty ).
                Add( "EMP51", pdf.TaxReport.Details.Count > 4 ? FormatSsn(pdf.TaxReport.Details[4].SSN) : string.Empty ).
                Add( "EMP52", pdf.TaxReport.Details.Count > 4 ? FormatCompleteName( pdf.TaxReport.Details[4] ) : string.Empty ).
                Add( "EMP53", pdf.TaxReport.Details.Count > 4 ? pdf.TaxReport.Details[4].LicenseNumber : string.Empty ).
                Add( "EMP54", pdf.TaxReport.Details.Count > 4 ? pdf.TaxReport.Details[4].Weeks.ToString() : string.Empty ).
                Add( "EMP61", pdf.TaxReport.Details.Count > 5 ? FormatSsn(pdf.TaxReport.Details[5].SSN ) : string.Empty ).
                Add( "EMP62", pdf.TaxReport.Details.Count > 5 ? FormatCompleteName( pdf.TaxReport.Details[5] ) : string.Empty ).
                Add( "EMP63", pdf.TaxReport.Details.Count > 5 ? pdf.TaxReport.Details[5].LicenseNumber : string.Empty ).
                Add( "EMP64", pdf.TaxReport.Details.Count > 5 ? pdf.TaxReport.Details[5].Weeks.ToString() : string.Empty ).
                Add( "EMP71", pdf.TaxReport.Details.Count > 6 ? FormatSsn(pdf.TaxReport.Details[6].SSN) : string.Empty ).
                Add( "EMP72", pdf.TaxReport.Details.Count > 6 ? FormatCompleteName( pdf.TaxReport.Details[6] ) : string.Empty ).
                Add( "EMP73", pdf.TaxReport.Details.Count > 6 ? pdf.TaxReport.Details[6].LicenseNumber : string.Empty ).
                Add( "EMP74", pdf.TaxReport.Details.Count > 6 ? pdf.TaxReport.Details[6].Weeks.ToString() : string.Empty ).
                Add( "EMP81", pdf.TaxReport.Details.Count > 7 ? FormatSsn(pdf.TaxReport.Details[7].SSN) : string.Empty ).
                Add( "EMP82", pdf.TaxReport.Details.Count > 7 ? FormatCompleteName( pdf.TaxReport.Details[7] ) : string.Empty ).
                Add( "EMP83", pdf.TaxReport.Details.Count > 7 ? pdf.TaxReport.Details[7].LicenseNumber : string.Empty ).
                Add( "EMP84", pdf.TaxReport.Details.Count > 7 ? pdf.TaxReport.Details[7].Weeks.ToString() : string.Empty ).
                Add( "EMP91", pdf.TaxReport.Details.Count > 8 ? FormatSsn(pdf.TaxReport.Details[8].SSN) : string.Empty ).
                Add( "EMP92", pdf.TaxReport.Details.Count > 8 ? FormatCompleteName( pdf.TaxReport.Details[8] ) : string.Empty ).
                Add( "EMP93", pdf.TaxReport.Details.Count > 8 ? pdf.TaxReport.Details[8].LicenseNumber : string.Empty ).
                Add( "EMP94", pdf.TaxReport.Details.Count > 8 ? pdf.TaxReport.Details[8].Weeks.ToString() : string.Empty ).
                Add( "EMP101", pdf.TaxReport.Details.Count > 9 ? FormatSsn( pdf.TaxReport.Details[9].SSN ) : string.Empty ).
                Add( "EMP102", pdf.TaxReport.Details.Count > 9 ? FormatCompleteName( pdf.TaxReport.Details[9] ) : string.Empty ).
                Add( "EMP103", pdf.TaxReport.Details.Count > 9 ? pdf.TaxReport.Details[9].LicenseNumber : string.Empty ).
                Add( "EMP104", pdf.TaxReport.Details.Count > 9 ? pdf.TaxReport.Details[9].Weeks.ToString() : string.Empty ).
                Add( "CSZ", pdf.TaxReport.CompanyInformation != null ? string.Format("{0} {1} {2}", pdf.TaxReport.CompanyInformation.PostalAddress.City, pdf.TaxReport.CompanyInformation.PostalAddress.State,  
                    pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode() ) : string.Empty).
                Add( "EMP01", pdf.TaxReport != null && pdf.TaxReport.SelfEmployeeInfo != null && IsNumeric( pdf.TaxReport.SelfEmployeeInfo.SSN ) ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.SelfEmployeeInfo.SSN)) : string.Empty ).                Add( "EMP03", pdf.TaxReport != null && pdf.TaxReport.SelfEmployeeInfo != null ? pdf.TaxReport.SelfEmployeeInfo.LicenseNumber : string.Empty ).
                Add( "EMP05", pdf.TaxReport != null && pdf.TaxReport.SelfEmployeeInfo != null ? pdf.TaxReport.SelfEmployeeInfo.Marbete : string.Empty ).
                Add( "EMP06", pdf.TaxReport != null && pdf.TaxReport.SelfEmployeeInfo != null ? ( ( pdf.TaxReport.SelfEmployeeInfo.PaiDateSticker == null || pdf.TaxReport.SelfEmployeeInfo.PaiDateSticker == DateTime.MinValue ) ? "" : pdf.TaxReport.SelfEmployeeInfo.PaiDateSticker.Value.ToString("MM/dd/yyyy") ) : string.Empty ).                Add( "EMP07", pdf.TaxReport != null && pdf.TaxReport.SelfEmployeeInfo != null ? pdf.TaxReport.SelfEmployeeInfo.LicensePlate : string.Empty );

            // The caller gets the filled map, and nothing is written to a PDF here.
            return maps;
        }

        /// <summary>
        /// Formats an SSN as 000-00-0000, or returns blank when it is not a whole number.
        /// </summary>
        private static string FormatSsn(string ssn)
        {
            // TryParse needs an out target, and its value is used only when parsing succeeds.
            long number;
            // With the default integer parsing, surrounding whitespace is allowed but dashes are
            // not. So "123456789" becomes "123-45-6789", while "123-45-6789", null or "" give an
            // empty field.
            return long.TryParse(ssn, out number) ? string.Format("{0:000-00-0000}", number) : string.Empty;
        }

        /// <summary>
        /// Gates the self-employed SSN in EMP01. It is true for any text that parses as a float
        /// under the current culture, and false for null or empty text.
        /// </summary>
        private static bool IsNumeric(string ssn)
        {
            // The parsed value is discarded, because only the success flag matters.
            float output;
            // float.TryParse also accepts decimal points and exponents, so this is a looser test
            // than FormatSsn's long parse.
            return float.TryParse(ssn, out output);
        }

        /// <summary>
        /// Produces the name for driver row 1, which has rules the other rows lack: it checks all
        /// four name parts and passes the "Ver anejo" marker through.
        /// </summary>
        private static string GetFirstLineText( ChauffeursInsuranceDetailModel value )
        {
            // Blank only when every one of the four parts is null or empty, so a lone middle name
            // still prints a name line.
            if ( string.IsNullOrEmpty(value.LastName) && 
                 string.IsNullOrEmpty( value.SecondLastName) && 
                 string.IsNullOrEmpty( value.FirstName) && 
                 string.IsNullOrEmpty( value.MiddleName) )
            { 
                // Leaves the EMP12 field blank when there is no name at all, rather than printing
                // the bare " , " separator.
                return string.Empty; 
            }

            // Detail rows with EmployeeType "2" print no name, though their SSN, license and weeks
            // are still mapped.
            if (value.EmployeeType == "2") { return string.Empty; }

            // "Ver anejo" in LastName is printed alone, without the other parts. Otherwise the
            // format is "Last SecondLast, First Middle", with empty parts leaving their spaces.
            // For example, LastName X and FirstName Y, with the other two parts empty, gives "X ,
            // Y ".
            return (value.LastName == "Ver anejo" ? value.LastName : string.Format("{0} {1}, {2} {3}", value.LastName, value.SecondLastName, value.FirstName, value.MiddleName)) ;
        }

        /// <summary>
        /// Name formatter for driver rows 2 to 10.
        /// </summary>
        private static string FormatCompleteName( ChauffeursInsuranceDetailModel value )
        {
            // Unlike GetFirstLineText, only LastName and FirstName are tested. A row with just the
            // second last name or just the middle name therefore still prints a formatted line.
            if ( string.IsNullOrEmpty(value.LastName) && 
                 string.IsNullOrEmpty(value.FirstName) ) 
            { 
                // No name parts gives an empty field instead of the " , " separator.
                return string.Empty; 
            }

            // Same EmployeeType "2" rule as row 1, which keeps names hidden consistently across
            // all ten rows.
            if (value.EmployeeType == "2") { return string.Empty; }

            // There is no "Ver anejo" case here, so that marker in a later row prints as "Ver
            // anejo , " followed by the other parts.
            return string.Format("{0} {1}, {2} {3}", value.LastName, value.SecondLastName, value.FirstName, value.MiddleName);
        }
    }
}
