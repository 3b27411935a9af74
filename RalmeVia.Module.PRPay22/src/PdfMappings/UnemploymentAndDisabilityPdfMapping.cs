/*
 * Builds the field-by-field fill data for a quarterly unemployment and disability tax return form
 * from one UnemploymentAndDisabilityPdf, pairing each named form field with text, a checkbox state
 * or a money amount. A single static method reads the report, company, contact and address data
 * and turns them into display text: a dashed EIN, a two-digit year plus quarter code, dashed SSNs
 * and two-decimal amounts. It records all of these in one MapDefinitions. The header, checkbox and
 * totals fields are mapped on every call. The employee rows hold either the first 25 detail
 * entries or, when the caller flags an attached list, a single pointer to that list. The finished
 * map is returned to the caller.
 */
using System;
using System.Linq;
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    /// <summary>
    /// Mapping definition for  PDF file : UD883
    /// " NAME : 4980108 Unemployment Insurance and New Disability
    /// </summary>
    internal static class UnemploymentAndDisabilityPdfMapping
    {
        /// <summary>
        /// Most lines read pdf.TaxReport, its CompanyInformation and that object's PostalAddress
        /// without a null check, so all three must be set before calling. TaxReport.Year is turned
        /// into text and cut with Substring(2, 2), so it needs at least four characters; a
        /// four-digit year yields its last two digits. With a year ending in 21 and Quarter 3,
        /// QUARTERENDED and the FOOTER code both read "213". CH_SIGN_DATE takes the local clock at
        /// the moment of mapping, so two calls can stamp different days. No state is kept between
        /// calls.
        /// </summary>
        public static MapDefinitions GetMaps(UnemploymentAndDisabilityPdf pdf)
        {
            // Each call creates its own MapDefinitions, so maps from separate calls never share
            // entries.
            var maps = new MapDefinitions();
            // This is set before the chain because the hand-formatted amounts below read
            // maps.DefaultMoneyFormat directly: STATEDUEB, the credit and check amounts, and the
            // row wages. With "0.00", 1234.5 prints as "1234.50" and zero as "0.00", with no
            // thousands separator. The decimal mark follows the current culture, since ToString is
            // called without a format provider. STATECREDITA/B and STATEDUEB turn a zero amount
            // into a blank, while STATEAMTA/B always print a figure. STATEDUEB shows the insurance
            // policy number in place of any amount when the regular record has
            // HasPrivateDisabilityPlan set.
            maps.DefaultMoneyFormat = "0.00";

            // A 9-character EIN splits after two characters, so "123456789" becomes "12-3456789";
            // other lengths print as stored, and null prints blank. EMPACCTNO and FOOTER take the
            // account number from the regular record when EmployeeType is Regular and from the
            // agriculture record otherwise, blank if that record is null. The contact name, phone
            // and signer fields stay blank when there is no contact or LeaveSignatureDateBlank is
            // set. The name joins four parts with single spaces even when a part is empty. A
            // Quarter outside 1–4 checks none of Q1–Q4.
            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty)
               .AddCheckbox("Q1", pdf.TaxReport.Quarter == 1)
               .AddCheckbox("Q2", pdf.TaxReport.Quarter == 2)
               .AddCheckbox("Q3", pdf.TaxReport.Quarter == 3)
               .AddCheckbox("Q4", pdf.TaxReport.Quarter == 4)
               .Add("EMP_EID", pdf.TaxReport.CompanyInformation.EIN != null ? pdf.TaxReport.CompanyInformation.EIN.Length == 9 ? string.Format("{0}-{1}", pdf.TaxReport.CompanyInformation.EIN.Substring(0, 2), pdf.TaxReport.CompanyInformation.EIN.Substring(2, 7)) : pdf.TaxReport.CompanyInformation.EIN : string.Empty)
               .Add("EMPACCTNO", pdf.TaxReport.EmployeeType == Data.Enums.EmployeeType.Regular ? pdf.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability != null ? pdf.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo : string.Empty : pdf.TaxReport.CompanyInformation.QuarterAgricultureUnemploymentDisability != null ? pdf.TaxReport.CompanyInformation.QuarterAgricultureUnemploymentDisability.AccountNo : string.Empty)
               .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
               .Add("CONTACTINFO", pdf.ContactInfo)
               .Add("CONTACTNAME", pdf.TaxReport.CompanyInformation.Contact != null && !pdf.TaxReport.CompanyInformation.LeaveSignatureDateBlank ? string.Format("{0} {1} {2} {3}", pdf.TaxReport.CompanyInformation.Contact.FirstName, pdf.TaxReport.CompanyInformation.Contact.MiddleName, pdf.TaxReport.CompanyInformation.Contact.LastName, pdf.TaxReport.CompanyInformation.Contact.SecondLastName) : string.Empty)
               .Add("CH_ADDRESS", pdf.TaxReport.CompanyInformation.AddressChange ? pdf.TaxReport.CompanyInformation.PostalAddress.Street : string.Empty)
               .Add("CH_ADDRESS2", pdf.TaxReport.CompanyInformation.AddressChange ? pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization : string.Empty)
               .Add("CH_ADDRESS3", pdf.TaxReport.CompanyInformation.AddressChange ? string.Format("{0}, {1} {2}", pdf.TaxReport.CompanyInformation.PostalAddress.City, pdf.TaxReport.CompanyInformation.PostalAddress.State, pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode()) : string.Empty)
               .Add("ADDRESS", pdf.TaxReport.CompanyInformation.PostalAddress.Street)
               .Add("ADDRESS2", pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization)
               .Add("ADDRESS3", string.Format("{0}, {1} {2}", pdf.TaxReport.CompanyInformation.PostalAddress.City, pdf.TaxReport.CompanyInformation.PostalAddress.State, pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode()))
               .Add("EMP_PHONE", pdf.TaxReport.CompanyInformation.Contact != null && !pdf.TaxReport.CompanyInformation.LeaveSignatureDateBlank ? pdf.TaxReport.CompanyInformation.Contact.MainPhone.PhoneFormat() : string.Empty)
               .Add("EMP_CONTACTNAME", pdf.TaxReport.CompanyInformation.Contact != null && !pdf.TaxReport.CompanyInformation.LeaveSignatureDateBlank ? string.Format("{0} {1} {2} {3}", pdf.TaxReport.CompanyInformation.Contact.FirstName, pdf.TaxReport.CompanyInformation.Contact.MiddleName, pdf.TaxReport.CompanyInformation.Contact.LastName, pdf.TaxReport.CompanyInformation.Contact.SecondLastName) : string.Empty)
               .Add("CH_PHONE", pdf.TaxReport.CompanyInformation.Contact != null && !pdf.TaxReport.CompanyInformation.LeaveSignatureDateBlank ? pdf.TaxReport.CompanyInformation.Contact.MainPhone.PhoneFormat() : string.Empty)
               .Add("CH_SIGN_NAME", pdf.TaxReport.CompanyInformation.Contact != null && !pdf.TaxReport.CompanyInformation.LeaveSignatureDateBlank ? string.Format("{0} {1} {2} {3}", pdf.TaxReport.CompanyInformation.Contact.FirstName, pdf.TaxReport.CompanyInformation.Contact.MiddleName, pdf.TaxReport.CompanyInformation.Contact.LastName, pdf.TaxReport.CompanyInformation.Contact.SecondLastName) : string.Empty)
               .Add("CH_SIGN_DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
               .AddCheckbox("LTYPE1", pdf.TaxReport.CompanyInformation.ChangeInEmployerCondition == Data.Enums.EmployerCondition.BusinessDiscontinued)
               .AddCheckbox("LTYPE2", pdf.TaxReport.CompanyInformation.ChangeInEmployerCondition == Data.Enums.EmployerCondition.BusinessSold)
               .AddCheckbox("LTYPE5", pdf.TaxReport.CompanyInformation.ChangeInEmployerCondition == Data.Enums.EmployerCondition.Other)
               .AddCheckbox("LSUPP_Y", pdf.TaxReport.SuplementaryReport)
               .AddCheckbox("AMENDED_Y", pdf.TaxReport.Amended)
               .AddCheckbox("CHADDRESS_Y", pdf.TaxReport.CompanyInformation.AddressChange)
               .Add("STATENOEMPS1", pdf.TaxReport.TotalQuarterEmployees?[0].Total.ToString())
               .Add("STATENOEMPS2", pdf.TaxReport.TotalQuarterEmployees?[1].Total.ToString())
               .Add("STATENOEMPS3", pdf.TaxReport.TotalQuarterEmployees?[2].Total.ToString())
               .AddMoney("499TOTWAGES", pdf.TaxReport.TotalWagesPaidUnemployment)
               .AddMoney("499TOTWAGESB", pdf.TaxReport.TotalWagesPaidDisability)
               .AddMoney("STATETAXABLEA", pdf.TaxReport.TaxableWagesPaidUnemployment)
               .AddMoney("STATETAXABLEB", pdf.TaxReport.TaxableWagesPaidDisability)
               .AddMoney("STATETAXA", pdf.TaxReport.ContributionDue_A)
               .AddMoney("STATETAXB", pdf.TaxReport.ContributionDue_B)
               .AddMoney("STATEDUEA", pdf.TaxReport.ContributionDueUnemployment)
               .Add("STATEDUEB", pdf.TaxReport != null ? pdf.TaxReport.CompanyInformation != null && pdf.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability != null && pdf.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability.HasPrivateDisabilityPlan ? pdf.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability.InsurancePolicyNo : pdf.TaxReport.ContributionDueDisability == decimal.Zero ? string.Empty : pdf.TaxReport.ContributionDueDisability.ToString(maps.DefaultMoneyFormat) : string.Empty)
               .AddMoney("STATESAPCT", pdf.TaxReport.SpecialAssesment_A)
               .AddMoney("STATESATAX", pdf.TaxReport.SpecialAssesmentUnemployment)
               .Add("STATECREDITA", pdf.TaxReport != null ? pdf.TaxReport.AmountOfCreditUnemployment == decimal.Zero ? string.Empty : pdf.TaxReport.AmountOfCreditUnemployment.ToString(maps.DefaultMoneyFormat) : string.Empty)
               .Add("STATECREDITB", pdf.TaxReport != null ? pdf.TaxReport.AmountOfCreditDisability == decimal.Zero ? string.Empty : pdf.TaxReport.AmountOfCreditDisability.ToString(maps.DefaultMoneyFormat) : string.Empty)
               .Add("STATEAMTA", pdf.TaxReport != null ? pdf.TaxReport.AmountOfCheckUnemployment.ToString(maps.DefaultMoneyFormat) : string.Empty)
               .Add("STATEAMTB", pdf.TaxReport != null ? pdf.TaxReport.AmountOfCheckDisability.ToString(maps.DefaultMoneyFormat) : string.Empty)
               .Add("FOOTER", pdf.TaxReport != null && pdf.TaxReport.CompanyInformation.EIN != null ? string.Format("{0} {1} 191020", pdf.TaxReport.EmployeeType == Data.Enums.EmployeeType.Regular ? pdf.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability != null ? pdf.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo : string.Empty : pdf.TaxReport.CompanyInformation.QuarterAgricultureUnemploymentDisability != null ? pdf.TaxReport.CompanyInformation.QuarterAgricultureUnemploymentDisability.AccountNo : string.Empty, pdf.TaxReport.Year.ToString().Substring(2, 2) + pdf.TaxReport.Quarter) : string.Empty)
               .Add("QUARTERENDED", pdf.TaxReport != null ? string.Format("{0}{1}", pdf.TaxReport.Year.ToString().Substring(2, 2), pdf.TaxReport.Quarter) : string.Empty)
               .Add("STATEDISMAGNETIC_Y", pdf.TaxReport.WagesSentOnMagneticMedia ? "Yes" : "No");

            // When HasAttachedList is true, only GETUNEMP_DIS_1_2 receives the pointer text. None
            // of the other row cells, SSNs or the GETUNEMP_DIS_999_3 total is added in this
            // branch.
            if (pdf.HasAttachedList)
            {
                // The pointer text goes into the row-1 name cell, the same key the other branch
                // fills with the first employee's name.
                maps.Add("GETUNEMP_DIS_1_2", "See attached list");
            }
            else
            {
                // Row n (1–25) reads Details[n-1] only when Details has more than n-1 entries, and
                // fills four cells: dashed SSN, name, total wages and partial wages. Entries after
                // the 25th are not mapped. An SSN of "012345678" parses to 12345678, and the zero
                // placeholders in "000-00-0000" restore it as "012-34-5678"; an empty SSN leaves
                // its cell blank. Row 1 alone blanks wages that are not above zero, and shows
                // partial wages only when TotalEmployees is under 26; rows 2–25 print "0.00" for
                // zero. The 999_3 total appears once any detail exists.
                maps.Add("GETUNEMP_DIS_1_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Any() && pdf.TaxReport.Details[0].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[0].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_1_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Any() ? pdf.TaxReport.Details[0].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_1_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Any() && pdf.TaxReport.Details[0].TotalWages > decimal.Zero ? pdf.TaxReport.Details[0].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_1_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Any() && pdf.TaxReport.TotalEmployees < 26 ? pdf.TaxReport.Details[0].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_2_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 1 && pdf.TaxReport.Details[1].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[1].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_2_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 1 ? pdf.TaxReport.Details[1].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_2_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 1 ? pdf.TaxReport.Details[1].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_2_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 1 ? pdf.TaxReport.Details[1].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_3_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 2 && pdf.TaxReport.Details[2].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[2].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_3_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 2 ? pdf.TaxReport.Details[2].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_3_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 2 ? pdf.TaxReport.Details[2].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_3_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 2 ? pdf.TaxReport.Details[2].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_4_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 3 && pdf.TaxReport.Details[3].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[3].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_4_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 3 ? pdf.TaxReport.Details[3].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_4_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 3 ? pdf.TaxReport.Details[3].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_4_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 3 ? pdf.TaxReport.Details[3].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_5_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 4 && pdf.TaxReport.Details[4].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[4].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_5_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 4 ? pdf.TaxReport.Details[4].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_5_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 4 ? pdf.TaxReport.Details[4].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_5_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 4 ? pdf.TaxReport.Details[4].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_6_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 5 && pdf.TaxReport.Details[5].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[5].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_6_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 5 ? pdf.TaxReport.Details[5].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_6_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 5 ? pdf.TaxReport.Details[5].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_6_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 5 ? pdf.TaxReport.Details[5].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_7_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 6 && pdf.TaxReport.Details[6].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[6].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_7_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 6 ? pdf.TaxReport.Details[6].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_7_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 6 ? pdf.TaxReport.Details[6].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_7_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 6 ? pdf.TaxReport.Details[6].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_8_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 7 && pdf.TaxReport.Details[7].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[7].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_8_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 7 ? pdf.TaxReport.Details[7].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_8_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 7 ? pdf.TaxReport.Details[7].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_8_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 7 ? pdf.TaxReport.Details[7].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_9_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 8 && pdf.TaxReport.Details[8].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[8].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_9_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 8 ? pdf.TaxReport.Details[8].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_9_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 8 ? pdf.TaxReport.Details[8].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_9_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 8 ? pdf.TaxReport.Details[8].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_10_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 9 && pdf.TaxReport.Details[9].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[9].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_10_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 9 ? pdf.TaxReport.Details[9].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_10_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 9 ? pdf.TaxReport.Details[9].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_10_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 9 ? pdf.TaxReport.Details[9].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_11_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 10 && pdf.TaxReport.Details[10].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[10].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_11_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 10 ? pdf.TaxReport.Details[10].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_11_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 10 ? pdf.TaxReport.Details[10].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_11_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 10 ? pdf.TaxReport.Details[10].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_12_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 11 && pdf.TaxReport.Details[11].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[11].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_12_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 11 ? pdf.TaxReport.Details[11].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_12_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 11 ? pdf.TaxReport.Details[11].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_12_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 11 ? pdf.TaxReport.Details[11].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_13_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 12 && pdf.TaxReport.Details[12].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[12].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_13_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 12 ? pdf.TaxReport.Details[12].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_13_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 12 ? pdf.TaxReport.Details[12].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_13_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 12 ? pdf.TaxReport.Details[12].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_14_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 13 && pdf.TaxReport.Details[13].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[13].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_14_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 13 ? pdf.TaxReport.Details[13].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_14_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 13 ? pdf.TaxReport.Details[13].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_14_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 13 ? pdf.TaxReport.Details[13].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_15_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 14 && pdf.TaxReport.Details[14].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[14].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_15_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 14 ? pdf.TaxReport.Details[14].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_15_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 14 ? pdf.TaxReport.Details[14].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_15_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 14 ? pdf.TaxReport.Details[14].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_16_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 15 && pdf.TaxReport.Details[15].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[15].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_16_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 15 ? pdf.TaxReport.Details[15].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_16_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 15 ? pdf.TaxReport.Details[15].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_16_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 15 ? pdf.TaxReport.Details[15].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_17_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 16 && pdf.TaxReport.Details[16].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[16].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_17_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 16 ? pdf.TaxReport.Details[16].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_17_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 16 ? pdf.TaxReport.Details[16].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_17_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 16 ? pdf.TaxReport.Details[16].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_18_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 17 && pdf.TaxReport.Details[17].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[17].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_18_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 17 ? pdf.TaxReport.Details[17].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_18_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 17 ? pdf.TaxReport.Details[17].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_18_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 17 ? pdf.TaxReport.Details[17].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_19_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 18 && pdf.TaxReport.Details[18].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[18].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_19_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 18 ? pdf.TaxReport.Details[18].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_19_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 18 ? pdf.TaxReport.Details[18].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_19_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 18 ? pdf.TaxReport.Details[18].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_20_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 19 && pdf.TaxReport.Details[19].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[19].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_20_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 19 ? pdf.TaxReport.Details[19].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_20_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 19 ? pdf.TaxReport.Details[19].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_20_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 19 ? pdf.TaxReport.Details[19].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_21_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 20 && pdf.TaxReport.Details[20].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[20].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_21_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 20 ? pdf.TaxReport.Details[20].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_21_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 20 ? pdf.TaxReport.Details[20].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_21_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 20 ? pdf.TaxReport.Details[20].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_22_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 21 && pdf.TaxReport.Details[21].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[21].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_22_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 21 ? pdf.TaxReport.Details[21].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_22_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 21 ? pdf.TaxReport.Details[21].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_22_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 21 ? pdf.TaxReport.Details[21].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_23_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 22 && pdf.TaxReport.Details[22].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[22].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_23_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 22 ? pdf.TaxReport.Details[22].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_23_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 22 ? pdf.TaxReport.Details[22].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_23_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 22 ? pdf.TaxReport.Details[22].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_24_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 23 && pdf.TaxReport.Details[23].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[23].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_24_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 23 ? pdf.TaxReport.Details[23].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_24_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 23 ? pdf.TaxReport.Details[23].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_24_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 23 ? pdf.TaxReport.Details[23].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_25_1", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 24 && pdf.TaxReport.Details[24].SSN != string.Empty ? string.Format("{0:000-00-0000}", long.Parse(pdf.TaxReport.Details[24].SSN)) : string.Empty)
                    .Add("GETUNEMP_DIS_25_2", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 24 ? pdf.TaxReport.Details[24].EmployeeName : string.Empty)
                    .Add("GETUNEMP_DIS_25_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 24 ? pdf.TaxReport.Details[24].TotalWages.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("GETUNEMP_DIS_25_4", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 24 ? pdf.TaxReport.Details[24].PartialWages : string.Empty)
                    .Add("GETUNEMP_DIS_999_3", pdf.TaxReport.Details != null && pdf.TaxReport.Details.Count() > 0 ? pdf.TaxReport.TotalEmployees.ToString() : string.Empty); // TOTAL EMPLOYEES
            }

            // The result of each chain above is discarded, so the returned object holds the fields
            // only because Add, AddCheckbox and AddMoney record into maps itself. Both branches
            // end here with that same instance.
            return maps;
        }
    }
}
