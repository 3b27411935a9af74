/*
 * Builds the field map for an annual summary form from an I480_6SP2Pdf entity. It covers filer
 * identity, industry, NAICS and municipal codes, postal and physical addresses, form date and
 * total count, then the money totals read from Form.AmountPaid and Form.AmountWithheld. Text
 * fields go through Add and the eleven amounts through AddMoney, all on one map whose
 * DefaultMoneyFormat is set when it is created.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class I480_6SP2PdfMapping
    {
        public static MapDefinitions GetMaps(I480_6SP2Pdf pdf)
        {
            // "#,##0.00" is a .NET custom numeric pattern with group separators and exactly two
            // decimals, so 1234.5 would read "1,234.50".
            var maps = new MapDefinitions { DefaultMoneyFormat = "#,##0.00" };

            // PostalAddress is dereferenced directly and must be set, but PhysicalAddress may be
            // null. In that case its street lines are null and PHYSCSZ keeps only ", " and a
            // trailing space, because interpolation writes null as empty. A null Phone or FormDate
            // yields a null value rather than a formatted one, and CYEAR comes from the entity
            // here instead of a literal.
            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty)
                .Add("EID", pdf.EIN.ToEIN())
                .Add("CYEAR", pdf.Year)
                .Add("COMPANY", pdf.Name)
                .Add("PHONE", pdf.Phone?.PhoneFormat())
                .Add("IND_CODE", pdf.IndustrialCodeId)
                .Add("NAICS", pdf.NAICSCodeId)
                .Add("MUNI_CODE", pdf.MunicipalCodeId)
                .Add("CONTACTNAME", pdf.ContactName)
                .Add("TITLE", pdf.Title)
                .Add("ADDRESS", pdf.PostalAddress.Street)
                .Add("ADDRESS2", pdf.PostalAddress.Urbanization)
                .Add("COMPANYCS", $"{pdf.PostalAddress.City}, {pdf.PostalAddress.State}")
                .Add("COMPANYZIP", pdf.PostalAddress.Zip.ToZipCode())
                .Add("PHYSADDRESS", pdf.PhysicalAddress?.Street)
                .Add("PHYSADDRESS2", pdf.PhysicalAddress?.Urbanization)
                .Add("PHYSCSZ", $"{pdf.PhysicalAddress?.City}, {pdf.PhysicalAddress?.State} {pdf.PhysicalAddress?.Zip.ToZipCode()}")
                .Add("EMAIL", pdf.Email)
                .Add("DATE", pdf.FormDate?.ToString("MM/dd/yyyy"))
                .Add("TOTAL_COUNT", pdf.Form.TotalCount)

                .AddMoney("PAID1", pdf.Form.AmountPaid.PaymentsServicesIndividualsNotWithholding, null)
                .AddMoney("PAID2", pdf.Form.AmountPaid.PaymentsServicesCorporationsPartnerships, null)
                .AddMoney("PAID3", pdf.Form.AmountPaid.PaymentsServicesIndividualsWithholding, null)
                .AddMoney("PAID4", pdf.Form.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding, null)
                .AddMoney("PAID5", pdf.Form.AmountWithheld.PaymentsServicesIndividualsWithholding, null)
                .AddMoney("PAID6", pdf.Form.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding, null)
                .AddMoney("REIMBURSED_EXPENSES", pdf.Form.AmountPaid.ReimbursedExpenses, null)
                .AddMoney("RESPONSIBILITY_PAYMENT_HEALTH_PROVIDERS", pdf.Form.AmountPaid.ResponsibilityPaymentHealthProviders, null)
                .AddMoney("SPECIAL_CONTRIBUTION_PROFESIONAL_ADVISORY", pdf.Form.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013, null)
                .AddMoney("TOTPAID", pdf.Form.TotalAmountPaid, null)
                .AddMoney("TOTWITH", pdf.Form.TotalAmountWithheld, null);

            return maps;
        }
    }
}
