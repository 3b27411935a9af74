/*
 * Builds the field values for the H499R3 PDF form from an H499R3Pdf, chaining Add and AddCheckbox
 * calls on one MapDefinitions. Employer details, totals and contact data are copied into named
 * fields. The fiscal-year fields branch on BeginFiscalYearDate: with a date, day, month names and
 * year come from the begin and end dates; without one, the AppYear calendar year is printed as 1
 * January to 31 December in Spanish and English.
 */
using System.Reflection;
using NLog;
using System;
using PdfEngine;
using RalmeVia.Module.PRPay15.Extensions.Enums;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay15.Data.Enums;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    /// <summary>
    /// Stateless static class, and each call works only from its pdf argument.
    /// </summary>
    internal static class H499R3PdfMapping
    {
        /// <summary>
        /// Returns a new map on every call, and the form's layout is fixed by the field names used
        /// below.
        /// </summary>
        public static MapDefinitions GetMaps( H499R3Pdf pdf )
        {
            // A new map per call keeps values from one employer's form out of the next.
            var maps = new MapDefinitions();

            // The end-date fields are chosen by BeginFiscalYearDate.HasValue, not by the end date,
            // so the two dates are expected together. For example, a begin date on day 1 of month
            // 7 prints "1" and the Spanish and English names of month 7. A null EmployerAddress2
            // becomes blank, and DATE holds today's local date only when PrintSystemDate is set.
            maps.Add( "_SAMPLE", pdf.ForceWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty ).
                Add("EFILECONFIRMATION", pdf.EFileConfirmationNumber ).
                Add("FISCALYEARBEGINDAY", (pdf.BeginFiscalYearDate.HasValue ? pdf.BeginFiscalYearDate.Value.Day.ToString() : "1") ).
                Add("FISCALYEARBEGINMONTH_SP", (pdf.BeginFiscalYearDate.HasValue ? Language.Spanish.GetMonthName( pdf.BeginFiscalYearDate.Value.Month ) : "enero") ).
                Add("FISCALYEARBEGINMONTH_EN", (pdf.BeginFiscalYearDate.HasValue ? Language.English.GetMonthName( pdf.BeginFiscalYearDate.Value.Month ) : "January") ).
                Add("FISCALYEARBEGINYEAR", (pdf.BeginFiscalYearDate.HasValue ? pdf.BeginFiscalYearDate.Value.Year.ToString() : pdf.AppYear) ).
                Add("FISCALYEARENDDAY", (pdf.BeginFiscalYearDate.HasValue ? pdf.EndFiscalYearDate.Value.Day.ToString() : "31") ).
                Add("FISCALYEARENDYEAR", (pdf.BeginFiscalYearDate.HasValue ? pdf.EndFiscalYearDate.Value.Year.ToString() : pdf.AppYear) ).
                Add("FISCALYEARENDMONTH_SP", (pdf.BeginFiscalYearDate.HasValue ? Language.Spanish.GetMonthName( pdf.EndFiscalYearDate.Value.Month ) : "diciembre"  ) ).
                Add("FISCALYEARENDMONTH_EN", (pdf.BeginFiscalYearDate.HasValue ? Language.English.GetMonthName( pdf.EndFiscalYearDate.Value.Month ) : "December" ) ).
                Add("EIN", pdf.EmployerEIN.ToEIN() ).
                Add("PHONE", pdf.EmployerPhone.PhoneFormat()).
                Add("COMPANY", pdf.EmployerName).
                Add("FIRSTDATEOFOP", (pdf.FirstOperationDate.HasValue ? pdf.FirstOperationDate.Value.ToString("MM/dd/yyyy") : string.Empty )).
                Add("CONTACTNAME", pdf.ContactName).
                Add("LASTDATEOFOPS", (pdf.CeaseOperationsDate.HasValue ? pdf.CeaseOperationsDate.Value.ToString("MM/dd/yyyy") : string.Empty ) ).
                Add("ADDRESS", pdf.EmployerAddress1).
                Add("ADDRESS2", pdf.EmployerAddress2 ?? string.Empty).
                Add("COMPANYCSZ", pdf.EmployerCityStateZip).
                Add("PHYSADDRESS", pdf.EmployerPhysicalAddress).
                Add("PHYSCSZ", pdf.EmployerPhysicalCityStateZip).
                Add("NO_W2", pdf.NumberOfW2S.ToString()).
                Add("WAGES", pdf.Wages).
                Add("COMMISSIONS", pdf.Commissions).
                Add("ALLOWANCES", pdf.Allowances).
                Add("TIPS", pdf.Tips).
                Add("TOTAL", pdf.Total).
                Add("REIMBURSEDEXP", pdf.Reimbursement).
                Add("TAXWITHHELD", pdf.Withholding).
                Add("RETIREMENT", pdf.Retirement).
                Add("CODA", pdf.Coda).
                Add("EXEMPTSALARIES", pdf.ExemptSalaries).
                Add("SAVINGPROGRAM", pdf.SavingsProgram).
                Add("SIGN_TITLE", pdf.ContactTitle).
                AddCheckbox("AMENDED", pdf.Amended ).
                Add("DATE", pdf.PrintSystemDate ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty );

            // Returns the filled map; no PDF is written in this method.
            return maps;
        }
    }
}
