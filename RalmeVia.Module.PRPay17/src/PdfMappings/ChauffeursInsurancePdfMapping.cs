/*
 * Builds the named form-field values for a quarterly chauffeurs insurance return from a
 * ChauffeursInsurancePdf. GetMaps fills one MapDefinitions in a fixed sequence: header and company
 * fields first, then the receipt and excess fields (only when a credit memo exists), then totals
 * and signer fields. After those it adds one four-field group per detail row and finally the
 * self-employed fields. GetFirstLineText supplies the name text for each detail row.
 */
using System;
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    internal static class ChauffeursInsurancePdfMapping
    {
        public static MapDefinitions GetMaps(ChauffeursInsurancePdf pdf)
        {
            var m = new MapDefinitions();

            // Exactly one of Q1 to Q4 is checked when Quarter is 1 to 4; any other value leaves
            // all four unchecked.
            m.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty)
                .AddCheckbox("Q1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("Q2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("Q3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("Q4", pdf.TaxReport.Quarter == 4)
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .AddCheckbox("ADDRESSCHANGE_Y", pdf.TaxReport.CompanyInformation.AddressChange)
                .Add("QUARTERENDED", pdf.TaxReport.QuarterEnd)
                .Add("REF_NO", pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance != null ? $"REF: {pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance.ReferenceNo}" : string.Empty)
                .Add("SECONDACCTNO", pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance?.AccountNo)
                .Add("ADDRESS", pdf.TaxReport.CompanyInformation?.PostalAddress?.Street)
                .Add("ADDRESS2", pdf.TaxReport.CompanyInformation?.PostalAddress?.Urbanization);
            // The five receipt and excess fields are added only when HaveCreditMemo is set. The
            // format "##,###.00" gives 1234.5 as "1,234.50" and 0.5 as ".50", with no leading
            // zero.
            if (pdf.TaxReport.HaveCreditMemo)
            {
                m.Add("CH_RECIPT1", $"RECIBO: {pdf.TaxReport.ReceiptNumber}, EXCESO: {pdf.TaxReport.ExcessPaid.ToString("##,###.00")}")
                    .Add("CH_DETAIL", "Ver Detalle")
                    .Add("CH_DETAIL2", "DETALLE")
                    .Add("CH_RECIPT2", $"RECIBO: {pdf.TaxReport.ReceiptNumber} ")
                    .Add("CH_EXCES", $"EXCESO: {pdf.TaxReport.ExcessPaid.ToString("##,###.00")} ");
            }
            // The ?? binds before ?:, so a null insurance record or null flag counts as false. In
            // that case CH_DUE shows TotalTaxDue with two decimals instead of
            // InsurancePolicyNoMsg.
            m.Add("CH_WEEKS", pdf.TaxReport.TotalWeeksPaid.ToString())
             .Add("CH_DUE", pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance?.HasPrivateChauffeurPlan ?? false ? 
               pdf.InsurancePolicyNoMsg : pdf.TaxReport.TotalTaxDue.ToString("0.00"))
             .AddMoney("CH_PAID", pdf.TaxReport.PaymentAmount, "0.00")
             .Add("_emp", pdf.TaxReport.CompanyInformation.Contact?.CompleteName)
             .Add("SIGN_TITLE", pdf.TaxReport.CompanyInformation.Contact?.Title)
             .Add("PHONE", pdf.TaxReport.CompanyInformation.Contact?.MainPhone?.PhoneFormat())
             .Add("SIGN_DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);

            // Field names join the 1-based row number and a column digit. Row i=0 yields EMP11 to
            // EMP14, and i=9 yields EMP101 to EMP104. The numbering starts at 1, so rows never
            // produce the EMP0x names used for the self-employed fields below.
            for (var i = 0; i < pdf.TaxReport.Details.Count; i++)
            {
                m.Add($"EMP{i + 1}1", pdf.TaxReport.Details[i].SSN?.ToSSN())
                 .Add($"EMP{i + 1}2", GetFirstLineText(pdf.TaxReport.Details[i]))
                 .Add($"EMP{i + 1}3", pdf.TaxReport.Details[i].LicenseNumber)
                 .Add($"EMP{i + 1}4", pdf.TaxReport.Details[i].Weeks != 0 ? pdf.TaxReport.Details[i].Weeks.ToString() : string.Empty);
            }

            // Null address parts interpolate as empty text, so the comma and spaces still appear
            // when the address is missing.
            m.Add("CSZ", $"{pdf.TaxReport.CompanyInformation?.PostalAddress?.City}, {pdf.TaxReport.CompanyInformation?.PostalAddress?.State} {pdf.TaxReport.CompanyInformation?.PostalAddress?.Zip?.ToZipCode()}")
             .Add("EMP01", pdf.TaxReport.SelfEmployeeInfo?.SSN?.ToSSN())
             .Add("EMP03", pdf.TaxReport.SelfEmployeeInfo?.LicenseNumber)
             .Add("EMP05", pdf.TaxReport.SelfEmployeeInfo?.Marbete)
             .Add("EMP07", pdf.TaxReport.SelfEmployeeInfo?.LicensePlate);
            // DateTime.MinValue is treated like null, so no EMP06 field is added for it.
            if (pdf.TaxReport.SelfEmployeeInfo?.PaiDateSticker != null && pdf.TaxReport.SelfEmployeeInfo?.PaiDateSticker != DateTime.MinValue)
                m.Add("EMP06", pdf.TaxReport.SelfEmployeeInfo.PaiDateSticker.Value.ToString("MM/dd/yyyy"));

            return m;
        }

        /// <summary>
        /// Returns empty when all four name parts are empty or when EmployeeType is "2". A last
        /// name of exactly "Ver anejo" is returned alone. Otherwise the result is "Last Second,
        /// First Middle": for example, Rivera, Ortiz, Ana and M give "Rivera Ortiz, Ana M", and
        /// empty parts leave their spaces in place.
        /// </summary>
        private static string GetFirstLineText(Models.ChauffeursInsuranceDetailModel value)
        {
            if (string.IsNullOrEmpty(value.LastName) && string.IsNullOrEmpty(value.SecondLastName) &&
                string.IsNullOrEmpty(value.FirstName) && string.IsNullOrEmpty(value.MiddleName))
            {
                return string.Empty;
            }
            if (value.EmployeeType == "2")
            {
                return string.Empty;
            }

            return value.LastName == "Ver anejo" ? value.LastName : $"{value.LastName} {value.SecondLastName}, {value.FirstName} {value.MiddleName}";
        }
    }
}
