/*
 * Turns an H499R3Pdf into a MapDefinitions of form field names and values for an employer form
 * that sums up W-2 counts, wages and withholding. GetMaps builds one chain of calls: fiscal-year
 * fields in Spanish and English, then employer and contact details, the amount fields and the
 * amended checkbox. After that it adds the system date when asked and returns the map.
 */
using System;
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class H499R3PdfMapping
    {
        /// <summary>
        /// Missing fiscal-year dates fall back to a calendar year, January 1 to December 31. The
        /// begin year comes from the begin date, else the end date; the end year from the end
        /// date; AppYear when both are null.
        /// </summary>
        public static MapDefinitions GetMaps(H499R3Pdf pdf)
        {
            var maps = new MapDefinitions();

            // Each month is written once per language from the same date through GetMonthName.
            // With no begin date but an end date present, both year fields get the end date's
            // year. The English fallbacks carry the day inside the text ("January 1st"), while the
            // day fields still get "1" and "31". Amounts such as WAGES are passed through as
            // given. NO_W2 goes through ToString, and the EIN and phone go through ToEIN and
            // PhoneFormat.
            maps
                .Add("FISCALYEARBEGINMONTH_SP", pdf.BeginFiscalYearDate.HasValue ? Language.Spanish.GetMonthName(pdf.BeginFiscalYearDate.Value.Month) : "enero")
                .Add("FISCALYEARBEGINDAY", pdf.BeginFiscalYearDate?.Day.ToString() ?? "1")
                .Add("FISCALYEARBEGINMONTH_EN", pdf.BeginFiscalYearDate.HasValue ? Language.English.GetMonthName(pdf.BeginFiscalYearDate.Value.Month) : "January 1st")
                .Add("FISCALYEARBEGINYEAR", pdf.BeginFiscalYearDate?.Year.ToString() ?? pdf.EndFiscalYearDate?.Year.ToString() ?? pdf.AppYear)
                .Add("FISCALYEARENDDAY", pdf.EndFiscalYearDate?.Day.ToString() ?? "31")
                .Add("FISCALYEARENDYEAR", pdf.EndFiscalYearDate?.Year.ToString() ?? pdf.AppYear)
                .Add("FISCALYEARENDMONTH_SP", pdf.EndFiscalYearDate.HasValue ? Language.Spanish.GetMonthName(pdf.EndFiscalYearDate.Value.Month) : "diciembre")
                .Add("FISCALYEARENDMONTH_EN", pdf.EndFiscalYearDate.HasValue ? Language.English.GetMonthName(pdf.EndFiscalYearDate.Value.Month) : "December 31st")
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
              
            // DATE is mapped only when PrintSystemDate is set, and then it holds the local current
            // date as MM/dd/yyyy. Otherwise the field is left out of the map entirely.
            if (pdf.PrintSystemDate)
            {
                maps.Add("DATE", DateTime.Now.ToString("MM/dd/yyyy"));
            }

            return maps;
        }
    }
}
