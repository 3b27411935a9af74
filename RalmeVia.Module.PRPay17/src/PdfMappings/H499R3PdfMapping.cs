/*
 * Builds the named field values for the H499R3 form from an H499R3Pdf. Fiscal-year start and end
 * fields get Spanish and English month names from LanguageExtensions.GetMonthName. When a date is
 * absent, they fall back to a calendar year of AppYear. Employer identity, address and amount
 * fields are passed through unchanged, and a printed date is added only on request.
 */
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    internal static class H499R3PdfMapping
    {
        public static MapDefinitions GetMaps(H499R3Pdf pdf)
        {
            var m = new MapDefinitions();
            // With no begin date, the fields become "enero", "1", "January 1st" and AppYear. With
            // no end date, they become "31", AppYear, "diciembre" and "December 31st". A begin
            // date of July 1 fills the month fields from GetMonthName(…, 7), the day as "1" and
            // its own year.
            m.Add("FISCALYEARBEGINMONTH_SP", pdf.BeginFiscalYearDate.HasValue ? LanguageExtensions.GetMonthName(Language.Spanish, pdf.BeginFiscalYearDate.Value.Month) : "enero")
                .Add("FISCALYEARBEGINDAY", pdf.BeginFiscalYearDate?.Day.ToString() ?? "1")
                .Add("FISCALYEARBEGINMONTH_EN", pdf.BeginFiscalYearDate.HasValue ? LanguageExtensions.GetMonthName(Language.English, pdf.BeginFiscalYearDate.Value.Month) : "January 1st")
                .Add("FISCALYEARBEGINYEAR", pdf.BeginFiscalYearDate?.Year.ToString() ?? pdf.AppYear)
                .Add("FISCALYEARENDDAY", pdf.EndFiscalYearDate?.Day.ToString() ?? "31")
                .Add("FISCALYEARENDYEAR", pdf.EndFiscalYearDate?.Year.ToString() ?? pdf.AppYear)
                .Add("FISCALYEARENDMONTH_SP", pdf.EndFiscalYearDate.HasValue ? LanguageExtensions.GetMonthName(Language.Spanish, pdf.EndFiscalYearDate.Value.Month) : "diciembre")
                .Add("FISCALYEARENDMONTH_EN", pdf.EndFiscalYearDate.HasValue ? LanguageExtensions.GetMonthName(Language.English, pdf.EndFiscalYearDate.Value.Month) : "December 31st")
                .Add("EFILECONFIRMATION", pdf.EFileConfirmationNumber)
                .Add("EIN", pdf.EmployerEIN.ToEIN())
                .Add("PHONE", pdf.EmployerPhone.PhoneFormat())
                .Add("COMPANY", pdf.EmployerName)
                .Add("FIRSTDATEOFOP", pdf.FirstOperationDate?.ToString("MM/dd/yyyy"))
                .Add("CONTACTNAME", pdf.ContactName)
                .Add("LASTDATEOFOPS", pdf.CeaseOperationsDate?.ToString("MM/dd/yyyy"))
                .Add("ADDRESS", pdf.EmployerAddress1)
                .Add("ADDRESS2", pdf.EmployerAddress2)
                .Add("COMPANYCSZ", pdf.EmployerCityStateZip)
                .Add("PHYSADDRESS", pdf.EmployerPhysicalAddress)
                .Add("PHYSCSZ", pdf.EmployerPhysicalCityStateZip)
                .Add("NO_W2", pdf.NumberOfW2S.ToString())
                .Add("WAGES", pdf.Wages)
                .Add("COMMISSIONS", pdf.Commissions)
                .Add("ALLOWANCES", pdf.Allowances)
                .Add("TIPS", pdf.Tips)
                .Add("TOTAL", pdf.Total)
                .Add("REIMBURSEDEXP", pdf.Reimbursement)
                .Add("TAXWITHHELD", pdf.Withholding)
                .Add("RETIREMENT", pdf.Retirement)
                .Add("CODA", pdf.Coda)
                .Add("EXEMPTSALARIES", pdf.ExemptSalaries)
                .Add("SAVINGPROGRAM", pdf.SavingsProgram)
                .Add("SIGN_TITLE", pdf.ContactTitle)
                .AddCheckbox("AMENDED", pdf.Amended);
            // DATE is the local current date at mapping time; without PrintSystemDate the map has
            // no DATE entry.
            if (pdf.PrintSystemDate)
            {
                m.Add("DATE", System.DateTime.Now.ToString("MM/dd/yyyy"));
            }

            return m;
        }
    }
}
