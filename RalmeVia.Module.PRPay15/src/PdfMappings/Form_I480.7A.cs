/*
 * Turns one I480_7APdf entity into the MapDefinitions that fill the I480.7A PDF. GetMaps creates
 * an empty map, chains one Add or AddCheckbox call per form field in a single statement, and
 * returns the filled map to its caller. Most fields copy an entity property unchanged. Only the
 * watermark, the amendment fields and the two city-state-zip lines are computed here. Address and
 * BorrowerAddress are dereferenced without null checks, so both must be set before the call.
 */
using PdfEngine;

using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Number.Extensions;

using RalmeVia.Module.PRPay15.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class I480_7APdfMapping
    {
        public static MapDefinitions GetMaps(I480_7APdf pdf)
        {
            MapDefinitions maps = new MapDefinitions();
            // The amended date is split into zero-padded parts only when Amended is true and a
            // date is present, so day 7 and month 3 give "07" and "03", and "yy" keeps the last
            // two digits of the year. ORIG_SERIALNUMBER and REASON_DESC stay blank unless Amended
            // is true. CYEAR is always the fixed 2015, whatever the entity holds.
            maps.Add("_SAMPLE", pdf.PrintWatermark ? @"SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2015")
                .AddCheckbox("Amended", pdf.Amended)
                .Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("EID", pdf.EmployerEin)
                .Add("COMPANY", pdf.Name)
                .Add("ADDRESS", pdf.Address.Street)
                .Add("ADDRESS2", pdf.Address.Urbanization)
                .Add("COMPANYCSZ", string.Format("{0}, {1} {2}", pdf.Address.City, pdf.Address.State, pdf.Address.Zip.ToZipCode()))
                .Add("SS", pdf.BorrowerSSN)
                .Add("NAME", pdf.BorrowerName)
                .Add("C_ADDRESS", pdf.BorrowerAddress.Street)
                .Add("C_ADDRESS2", pdf.BorrowerAddress.Urbanization)
                .Add("C_CSZ", string.Format("{0}, {1} {2}", pdf.BorrowerAddress.City, pdf.BorrowerAddress.State, pdf.BorrowerAddress.Zip.ToZipCode()))
                .Add("C2_SS", pdf.JointBorrowerSSN)
                .Add("C2_NAME", pdf.JointBorrowerName)
                .Add("ALINE_1", pdf.InterestPaid)
                .Add("ALINE_2", pdf.LoanOriginationFees)
                .AddCheckbox("LoanOriginationFeesPaid", pdf.LoanFeesPaid)
                .AddCheckbox("LoanOriginationFeesFinanced", pdf.LoanFeesFinanced)
                .Add("ALINE_3", pdf.LoanDiscounts)
                .AddCheckbox("LoanDiscountsPaid", pdf.LoanDiscountsPaid)
                .AddCheckbox("LoanDiscountsFinanced", pdf.LoanDiscountsFinanced)
                .Add("ALINE_4", pdf.RefundOfInterest)
                .Add("ALINE_5", pdf.PropertyTaxes)
                .Add("ALINE_6", pdf.PrincipalBalance)
                .Add("ACCOUNTNO", pdf.LoanAccontNumber)
                .Add("LOANTERM", pdf.LoanTerm)
                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended ? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty);

            return maps;
        }
    }
}
