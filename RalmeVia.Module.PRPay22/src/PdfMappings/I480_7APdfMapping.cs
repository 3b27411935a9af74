/*
 * Builds the field map for one borrower's loan statement from an I480_7APdf entity. It covers the
 * issuer's identity and address, the borrower and joint borrower, and the six amount lines.
 * Origination fees and discounts each carry paid and financed checkboxes, followed by the property
 * address, account, term and control numbers. The map is filled in one fluent chain of Add and
 * AddCheckbox on a fresh map, with no money format.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class I480_7APdfMapping
    {
        /// <summary>
        /// Address, BorrowerAddress and LoanPropertyAddress are dereferenced with no null checks,
        /// so all three must be set; only their Zip may be null.
        /// </summary>
        public static MapDefinitions GetMaps(I480_7APdf pdf)
        {
            var maps = new MapDefinitions();

            // Wrapping the property street and urbanization in string.Format("{0}", ...) turns a
            // null into an empty string instead of passing null on. The paid and financed boxes
            // come from four separate flags, so for each item both, one or neither may be checked.
            // Date parts and the reason appear only when the form is amended, and the original
            // control number when it is amended or deleted. CONTRACTOR_EMAIL takes BorrowerEmail.
            maps.Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2022")
                .AddCheckbox("Amended", pdf.Amended)
                .Add("AmendedDay", pdf.Amended && pdf.AmendedDate != null ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate != null ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", pdf.Amended && pdf.AmendedDate != null ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("EID", pdf.EmployerEin)
                .Add("COMPANY", pdf.Name)
                .Add("ADDRESS", pdf.Address.Street)
                .Add("ADDRESS2", pdf.Address.Urbanization)
                .Add("COMPANYCSZ", string.Format("{0}, {1} {2}", pdf.Address.City, pdf.Address.State, pdf.Address.Zip?.ToZipCode()))
                .Add("PHONE", pdf.Phone)
                .Add("EMAIL", pdf.Email)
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
                .Add("LOAN_PROPERTY_ADDRESS", string.Format("{0}", pdf.LoanPropertyAddress.Street))
                .Add("LOAN_PROPERTY_ADDRESS2", string.Format("{0}", pdf.LoanPropertyAddress.Urbanization))
                .Add("LOAN_PROPERTY_CITY_STATE_ZIPCODE", string.Format("{0}, {1} {2}", pdf.LoanPropertyAddress.City, pdf.LoanPropertyAddress.State, pdf.LoanPropertyAddress.Zip?.ToZipCode()))
                .Add("ACCOUNTNO", pdf.LoanAccontNumber)
                .Add("LOANTERM", pdf.LoanTerm)

                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted ? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)

                // Do not change this
                .Add("CONTRACTOR_EMAIL", pdf.BorrowerEmail);
                // End

            return maps;
        }
    }
}
