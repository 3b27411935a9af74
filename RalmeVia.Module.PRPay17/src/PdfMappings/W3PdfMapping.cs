/*
 * Turns a W3Pdf into a set of named values for the form, building one MapDefinitions in a single
 * pass and returning it. Header and financial fields are copied as text, with the EIN and phone
 * fields passed through formatting extensions first. Watermark, print date, kind-of-payer and
 * third-party-sick entries are added only when their flags or codes ask for them. A field that is
 * not asked for gets no entry at all.
 */
using System;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.Data;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Module.PRPay17.PdfMappings;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// Class that handles the mapping of entities to the PDF.
    /// </summary>
    internal static class W3PdfMapping
    {
        /// <summary>
        /// Retrieve an entity and convert its properties with the mapping to be rendered
        /// to the PDF.
        /// </summary>
        /// <param name="pdf">The entity that will be printed.</param>
        /// <returns>The properties with the mapping to be render to the Pdf.</returns>
        public static PdfEngine.MapDefinitions GetMaps(W3Pdf pdf)
        {
            var mapping = new PdfEngine.MapDefinitions();

            // The calls chain on the returned mapping, and string amounts are passed as stored
            // with no formatting here. The ?. on phone and fax passes null through when no number
            // is set, instead of calling PhoneFormat.
            mapping.Add("NO_W2", pdf.NumberOfW2.ToString())
                   .Add("EID", pdf.EmployerEIN.ToEIN())
                   .Add("COMPANY", pdf.EmployerName)
                   .Add("ADDRESS", pdf.EmployerAddress1)
                   .Add("ADDRESS2", pdf.EmployerAddress2)
                   .Add("COMPANYCSZ", pdf.EmployerCityStateZip)
                   .Add("OTHEREID", pdf.EmployerOtherEin.ToEIN())
                   .Add("CONTACTNAME", pdf.ContactName)
                   .Add("SIGN_TITLE", pdf.ContactTitle)
                   .Add("PHONE", pdf.ContactPhone?.PhoneFormat())
                   .Add("FAX", pdf.ContactFax?.PhoneFormat())
                   .Add("EMAIL", pdf.ContactEmail);


            //Financial Lines
            mapping.Add("_WAGES8", pdf.Wages)
                   .Add("_COMMISSIONS9", pdf.Commissions)
                   .Add("_ALLOWANCES10", pdf.Allowances)
                   .Add("_TIPS11", pdf.Tips)
                   .Add("_TOTAL12", pdf.Total)
                   .Add("_REIMBURSEDEXP13", pdf.Reimbursement)
                   .Add("_TAXWITHHELD14", pdf.Withholding)
                   .Add("_RETIREMENTFUND15", pdf.Retirement)
                   .Add("_CODACONTRIBUTIONS16", pdf.Coda)
                   .Add("_SOCSECWAGES18", pdf.SocialSecurityWages)
                   .Add("_SOCSECWITHHELD19", pdf.SSWithholding)
                   .Add("_MEDICAREWAGES20", pdf.MedicareWages)
                   .Add("_MEDICAREWITHHELD21", pdf.MCWithheld)
                   .Add("_SOCSECTIPS22", pdf.SocialSecurityTips)
                   .Add("_UNCOLLECTEDSSTIPS23", pdf.UncollectedSSTips)
                   .Add("_UNCOLLECTEDMEDTIPS24", pdf.UncollectedMCTips)
                   .Add("EFILECONFIRMATION", pdf.EFileConfirmationNumber)
                   .Add("_NORRARA", "Sample Payroll Co (www.samplepayroll.example)");

            //Print Watermark
            if (pdf.ForceWatermark)
            {
                // The watermark uses fixed text here and depends only on ForceWatermark.
                mapping.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            }

            //Set Date of Printing
            if (pdf.PrintSystemDate)
            {
                // Uses the local clock at mapping time, with the month first; in a custom .NET
                // format the slash takes the current culture's date separator.
                mapping.Add("DATE", DateTime.Now.ToString("MM/dd/yyyy"));
            }

            //Select Checkboxes
            switch (pdf.KindOfPayer)
            {
                // Codes are matched exactly and case-sensitively. For example, KindOfPayer "A"
                // ticks only KOP_943, while "a", null or any unlisted code matches no case and
                // leaves every kind-of-payer box unticked.
                case "R":
                    mapping.AddCheckbox("KOP_941", true);
                    break;

                case "A":
                    mapping.AddCheckbox("KOP_943", true);
                    break;

                case "F":
                    mapping.AddCheckbox("KOP_944", true);
                    break;

                case "H":
                    mapping.AddCheckbox("KOP_HOUSEHOLD", true);
                    break;

                case "Q":
                    mapping.AddCheckbox("KOP_MEDICARE", true);
                    break;
            }

            // This check is independent of the switch, so this box can be ticked together with any
            // kind-of-payer box.
            if (pdf.ThirdPartySickIndicator)
            {
                mapping.AddCheckbox("3RDPARTYSICKPAYIND", true);
            }

            // Callers get only the mapping; nothing is rendered here.
            return mapping;
        }
    }
}
