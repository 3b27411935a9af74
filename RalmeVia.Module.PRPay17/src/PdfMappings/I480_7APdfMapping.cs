using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using PdfEngine;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// <see href="https://labs.hacienda.pr.gov/RalmeVia/i-480_7a/">I-480_7A  2017 Annual Report of Interest Paid on Real Estate Mortgage</see>
    /// </summary>
    internal static class I480_7APdfMapping
    {
        #region Methods

        /// <summary>
        /// pdf, Address and BorrowerAddress must be non-null; both zips go through ?., so a null
        /// zip gives text such as "Ponce, PR " with a trailing space.
        /// </summary>
        public static MapDefinitions GetMaps(I480_7APdf pdf)
        {
            // Unlike the withholding returns, the amendment checkbox key here is "Amended", and
            // the combined city/state/zip text has no trailing space when a zip is present. The
            // joint borrower gets only SSN and name keys. The paid and financed checkboxes for
            // loan fees and discounts come from separate booleans, so both, one or neither can be
            // checked.
            var result = new MapDefinitions()
                .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2017")
                .AddCheckbox("Amended", pdf.Amended)
                .Add("AmendedDay", !pdf.Amended || !pdf.AmendedDate.HasValue ? string.Empty : pdf.AmendedDate.Value.Day.ToString("00"))
                .Add("AmendedMonth", !pdf.Amended || !pdf.AmendedDate.HasValue ? string.Empty : pdf.AmendedDate.Value.Month.ToString("00"))
                .Add("AmendedYear", !pdf.Amended || !pdf.AmendedDate.HasValue ? string.Empty : pdf.AmendedDate.Value.ToString("yy"))
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("EID", pdf.EmployerEin)
                .Add("COMPANY", pdf.Name)
                .Add("ADDRESS", pdf.Address.Street)
                .Add("ADDRESS2", pdf.Address.Urbanization)
                .Add("COMPANYCSZ", string.Format("{0}, {1} {2}", pdf.Address.City, pdf.Address.State, pdf.Address.Zip?.ToZipCode()))
                .Add("SS", pdf.BorrowerSSN)
                .Add("NAME", pdf.BorrowerName)
                .Add("C_ADDRESS", pdf.BorrowerAddress.Street)
                .Add("C_ADDRESS2", pdf.BorrowerAddress.Urbanization)
                .Add("C_CSZ", string.Format("{0}, {1} {2}", pdf.BorrowerAddress.City, pdf.BorrowerAddress.State, pdf.BorrowerAddress.Zip?.ToZipCode()))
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
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted ? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)
                .Add("CONTRACTOR_EMAIL", pdf.BorrowerEmail);

            return result;
        }

        #endregion
    }
}
