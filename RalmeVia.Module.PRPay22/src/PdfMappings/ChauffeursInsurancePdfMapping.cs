/*
 * Turns a ChauffeursInsurancePdf into a MapDefinitions of form field names and values for a
 * quarterly chauffeurs insurance form. GetMaps fills one map in this order: header and company
 * fields, optional credit-memo fields, totals and signer fields, a group of four fields for each
 * detail row, then address and self-employed fields. GetFirstLineText supplies the name text for
 * each row. The filled map is returned to the caller, and nothing is kept between calls.
 */
using System;
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class ChauffeursInsurancePdfMapping
    {
        public static MapDefinitions GetMaps(ChauffeursInsurancePdf pdf)
        {
            var maps = new MapDefinitions();

            // Exactly one quarter checkbox is checked when Quarter is 1 to 4, and any other value
            // leaves all four unchecked. REF_NO gets the "REF: " prefix only when the quarter
            // insurance record exists; otherwise it is empty text.
            maps
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty)
                .AddCheckbox("Q1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("Q2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("Q3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("Q4", pdf.TaxReport.Quarter == 4)
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .AddCheckbox("ADDRESSCHANGE_Y", pdf.TaxReport.CompanyInformation.AddressChange)
                .Add("QUARTERENDED", pdf.TaxReport.QuarterEnd)
                .Add("REF_NO", pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance != null ? string.Format("REF: {0}", pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance.ReferenceNo) : string.Empty)
                .Add("SECONDACCTNO", pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance?.AccountNo)
                .Add("ADDRESS", pdf.TaxReport.CompanyInformation?.PostalAddress?.Street)
                .Add("ADDRESS2", pdf.TaxReport.CompanyInformation?.PostalAddress?.Urbanization);

            // Receipt and excess fields are added only for a credit memo. The "##,###.00" format
            // groups thousands and keeps two decimals but drops a leading zero: 1234.5 gives
            // "1,234.50" and 0.5 gives ".50".
            if (pdf.TaxReport.HaveCreditMemo)
            {
                maps.Add("CH_RECIPT1", string.Format("RECIBO: {0}, EXCESO: {1}", pdf.TaxReport.ReceiptNumber, pdf.TaxReport.ExcessPaid.ToString("##,###.00")))
                    .Add("CH_DETAIL", "Ver Detalle")
                    .Add("CH_DETAIL2", "DETALLE")
                    .Add("CH_RECIPT2", string.Format("RECIBO: {0} ", pdf.TaxReport.ReceiptNumber))
                    .Add("CH_EXCES", string.Format("EXCESO: {0} ", pdf.TaxReport.ExcessPaid.ToString("##,###.00")));
            }

            // CH_DUE shows the policy message instead of an amount when the quarter insurance
            // record has a private chauffeur plan. A missing record counts as no plan, so
            // TotalTaxDue prints with two decimals. SIGN_DATE holds the local current date, and
            // only when the company prints dates on forms.
            maps.Add("CH_WEEKS", pdf.TaxReport.TotalWeeksPaid.ToString())
                .Add("CH_DUE", pdf.TaxReport.CompanyInformation.QuarterChauffeurInsurance?.HasPrivateChauffeurPlan ?? false
                    ? pdf.InsurancePolicyNoMsg
                    : pdf.TaxReport.TotalTaxDue.ToString("0.00"))
                .AddMoney("CH_PAID", pdf.TaxReport.PaymentAmount, "0.00")
                .Add("_emp", pdf.TaxReport.CompanyInformation.Contact?.CompleteName)
                .Add("SIGN_TITLE", pdf.TaxReport.CompanyInformation.Contact?.Title)
                .Add("PHONE", pdf.TaxReport.CompanyInformation.Contact?.MainPhone?.PhoneFormat())
                .Add("SIGN_DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);

            // Field names number the rows from 1 and append the column digit, so the third detail
            // (i = 2) fills EMP31 to EMP34. A week count of zero leaves column 4 blank instead of
            // printing 0.
            for (int i = 0; i < pdf.TaxReport.Details.Count; i++)
            {
                maps
                    .Add(string.Format("EMP{0}1", i + 1), pdf.TaxReport.Details[i].SSN?.ToSSN())
                    .Add(string.Format("EMP{0}2", i + 1), GetFirstLineText(pdf.TaxReport.Details[i]))
                    .Add(string.Format("EMP{0}3", i + 1), pdf.TaxReport.Details[i].LicenseNumber)
                    .Add(string.Format("EMP{0}4", i + 1), pdf.TaxReport.Details[i].Weeks != 0 ? pdf.TaxReport.Details[i].Weeks.ToString() : string.Empty);
            }

            // City, state and zip are joined as "City, State Zip". string.Format turns null parts
            // into empty text, so with no postal address the field still gets the comma and
            // spaces.
            maps
                .Add("CSZ", string.Format("{0}, {1} {2}", pdf.TaxReport.CompanyInformation?.PostalAddress?.City, pdf.TaxReport.CompanyInformation?.PostalAddress?.State, pdf.TaxReport.CompanyInformation?.PostalAddress?.Zip?.ToZipCode()))

                .Add("EMP01", pdf.TaxReport.SelfEmployeeInfo?.SSN?.ToSSN())
                .Add("EMP03", pdf.TaxReport.SelfEmployeeInfo?.LicenseNumber)
                .Add("EMP05", pdf.TaxReport.SelfEmployeeInfo?.Marbete)
                .Add("EMP07", pdf.TaxReport.SelfEmployeeInfo?.LicensePlate);
            // The sticker date is written only when it holds a real date. DateTime.MinValue is
            // treated like a missing value and leaves EMP06 out of the map.
            if (pdf.TaxReport.SelfEmployeeInfo?.PaiDateSticker != null &&
                pdf.TaxReport.SelfEmployeeInfo?.PaiDateSticker != DateTime.MinValue)
                maps.Add("EMP06", pdf.TaxReport.SelfEmployeeInfo.PaiDateSticker.Value.ToString("MM/dd/yyyy"));

            return maps;
        }

        /// <summary>
        /// Builds the name column as "Last Second, First Middle". For example, X, Y, Z and an empty
        /// middle name give "X Y, Z ". Rows with no name parts, or with EmployeeType "2", get empty
        /// text. A last name of "Ver anejo" is returned on its own, without the other name parts.
        /// </summary>
        static string GetFirstLineText(RalmeVia.Module.PRPay22.Models.ChauffeursInsurance.ChauffeursInsuranceDetailModel value)
        {
            if (string.IsNullOrEmpty(value.LastName) &&
                string.IsNullOrEmpty(value.SecondLastName) &&
                string.IsNullOrEmpty(value.FirstName) &&
                string.IsNullOrEmpty(value.MiddleName))
                return string.Empty;

            if (value.EmployeeType == "2")
                return string.Empty;
            else if (value.LastName == "Ver anejo")
                return value.LastName;

            return string.Format("{0} {1}, {2} {3}", value.LastName, value.SecondLastName, value.FirstName, value.MiddleName);
        }
    }
}
