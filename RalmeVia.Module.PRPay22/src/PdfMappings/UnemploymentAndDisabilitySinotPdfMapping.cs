/*
 * Builds the field-name-to-value map that fills a quarterly unemployment and disability insurance
 * PDF from a tax report. GetMaps first reads the application's language preference through a query
 * bus, which decides some field names. It then derives the quarter dates and a due date and adds
 * company, contact, address, policy, money, checkbox and worksite fields to one MapDefinitions.
 * Worksite rows are written one by one only when there are six or fewer, but the totals always
 * cover every worksite. GetWorksitesMap writes the same per-worksite field names for a range of
 * worksites, numbering them again from 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PdfEngine;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using System.Text.RegularExpressions;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    static class UnemploymentAndDisabilitySinotPdfMapping
    {
        /// <summary>
        /// Dereferences TaxReport, CompanyInformation, PostalAddress, Sinot, Sinot.Worksites and
        /// QuarterRegularUnemploymentDisability without null checks, so all of them must be
        /// present. Contact is the only part checked for null, and a missing contact leaves the
        /// contact fields empty.
        /// </summary>
        public static MapDefinitions GetMaps(UnemploymentAndDisabilityPdf pdf)
        {
            // The language preference in the returned application picks between the English and
            // the Spanish field names further down, so only one of each pair is filled.
            var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());

            var maps = new MapDefinitions();

            // Applies to every AddMoney call below, giving two decimal places, for example a value
            // of 1500 becomes "1500.00".
            maps.DefaultMoneyFormat = "0.00";

            // The result is indexed as [0] for the quarter start and [1] for the quarter end, and
            // the quarter and year are passed as strings.
            var dates = DatesUtil.GetQuarterStartEndDates(pdf.TaxReport.Quarter.ToString(), pdf.TaxReport.Year.ToString());

            // Rebuilding the end date from year, month and day drops any time-of-day part before
            // the month arithmetic.
            var quarterEnd = new DateTime(dates[1].Year, dates[1].Month, dates[1].Day);
            // AddMonths clamps the day to the target month's length, and the next two lines move
            // to that month's last day anyway. For a quarter ending on March 31 this gives April
            // 30, and the due date is April 30.
            var dueMonth = quarterEnd.AddMonths(1);
            int daysInDueMonth = DateTime.DaysInMonth(dueMonth.Year, dueMonth.Month);
            var dueDate = new DateTime(dueMonth.Year, dueMonth.Month, daysInDueMonth);

            // CONTACTNAME and CONTACTPOSITION are left empty when LeaveSignatureDateBlank is set,
            // while phone and email still print. The ADDRESS*_CHANGED fields are blank only for
            // one particular carrier value when no address change is flagged. For every other
            // carrier they repeat the current postal address.
            maps
                .Add("QUARTER", pdf.TaxReport.Quarter.ToString())
                .Add("QUARTER_START", dates[0].ToString("yyyy-MM-dd"))
                .Add("QUARTER_ENDING", dates[1].ToString("yyyy-MM-dd"))
                .Add(application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English ? "QUARTER_START_EN" : "QUARTER_START_SP", dates[0].ToString("yyyy-MM-dd"))
                .Add(application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English ? "QUARTER_ENDING_EN" : "QUARTER_ENDING_SP", dates[1].ToString("yyyy-MM-dd"))
                .Add("DUE_DATE", dueDate.ToString("yyyy-MM-dd"))
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .Add("CONTACTNAME", pdf.TaxReport.CompanyInformation.Contact != null && !pdf.TaxReport.CompanyInformation.LeaveSignatureDateBlank ? string.Format("{0} {1} {2} {3}", pdf.TaxReport.CompanyInformation.Contact.FirstName, pdf.TaxReport.CompanyInformation.Contact.MiddleName, pdf.TaxReport.CompanyInformation.Contact.LastName, pdf.TaxReport.CompanyInformation.Contact.SecondLastName) : string.Empty)
                .Add("CONTACTPHONE", pdf.TaxReport.CompanyInformation.Contact != null ? StringExtensions.PhoneFormat(pdf.TaxReport.CompanyInformation.Contact.MainPhone) : string.Empty)
                .Add("CONTACTEMAIL", pdf.TaxReport.CompanyInformation.Contact != null ? pdf.TaxReport.CompanyInformation.Contact.Email : string.Empty)
                .Add("CONTACTPOSITION", pdf.TaxReport.CompanyInformation.Contact != null && !pdf.TaxReport.CompanyInformation.LeaveSignatureDateBlank ? pdf.TaxReport.CompanyInformation.Contact.Title : string.Empty)
                .Add("ADDRESS", pdf.TaxReport.CompanyInformation.PostalAddress.Street)
                .Add("ADDRESS2", pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization)
                .Add("ADDRESS3", string.Format("{0}, {1} {2}", pdf.TaxReport.CompanyInformation.PostalAddress.City, pdf.TaxReport.CompanyInformation.PostalAddress.State, pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode()))
                .Add("ADDRESS_CHANGED", pdf.TaxReport.Sinot.InsuranceCarrier == InsuranceCarrierType.Mapfre && !pdf.TaxReport.CompanyInformation.AddressChange ? "" : pdf.TaxReport.CompanyInformation.PostalAddress.Street)
                .Add("ADDRESS2_CHANGED", pdf.TaxReport.Sinot.InsuranceCarrier == InsuranceCarrierType.Mapfre && !pdf.TaxReport.CompanyInformation.AddressChange ? "" : pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization)
                .Add("ADDRESS3_CHANGED", pdf.TaxReport.Sinot.InsuranceCarrier == InsuranceCarrierType.Mapfre && !pdf.TaxReport.CompanyInformation.AddressChange ? "" : string.Format("{0}, {1} {2}", pdf.TaxReport.CompanyInformation.PostalAddress.City, pdf.TaxReport.CompanyInformation.PostalAddress.State, pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode()))
                .Add("ADDRESS1_ADDRESS2", string.Format("{0}, {1}", pdf.TaxReport.CompanyInformation.PostalAddress.Street, pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization))
                .Add("CITY", pdf.TaxReport.CompanyInformation.PostalAddress.City)
                .Add("STATE", pdf.TaxReport.CompanyInformation.PostalAddress.State)
                .Add("ZIPCODE", pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode())
                .Add("SIGN_DATE", pdf.TaxReport.CompanyInformation.LeaveSignatureDateBlank ? string.Empty : DateTime.Now.ToString("MM/dd/yyyy"))
                .Add("POLICY_NO", pdf.TaxReport.Sinot.PolicyNo)
                .Add("PRIVATE_PLAN_NO", pdf.TaxReport.Sinot.PrivatePlanNo)
                .Add("CONTRACT_NO", pdf.TaxReport.Sinot.ContractNo)
                .Add("LOCATION_NO", pdf.TaxReport.Sinot.LocationNo)
                .Add("CLIENT_CODE", pdf.TaxReport.Sinot.ClientCode)
                .Add("EMPLOYEES_COVERED_POLICY", pdf.TaxReport.Sinot.NumberOfEmployeesCoveredByPolicy)
                .Add("PRODUCER", pdf.TaxReport.Sinot.Producer)
                .Add("REFERENCE_NO", pdf.TaxReport.Sinot.ReferenceNo)
                .Add("ACCOUNT_NO", pdf.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo)
                .AddMoney("TOTAL_WAGES_PAID", pdf.TaxReport.TotalWagesPaidUnemployment)
                .AddMoney("WAGES_PAID_IN_EXCESS_9000", pdf.TaxReport.Sinot.WagesPaidInExcessOf9000)
                .AddMoney("SALARIES_PAID_CHAUFFEURS", pdf.TaxReport.Sinot.SalariesPaidToChauffeurs)
                .AddMoney("NonTaxableWages", pdf.TaxReport.Sinot.NonTaxableWages)
                .AddMoney("TAXABLE_WAGES", pdf.TaxReport.Sinot.TaxableWages)
                .AddMoney("RATE", pdf.TaxReport.Sinot.Rate)
                .AddMoney("PREMIUM_DUE_LINE", pdf.TaxReport.Sinot.PremiumDue);

            // Each field here is written unconditionally, so the closed label and its date are
            // always both empty or both filled. The chauffeurs field takes the literal text Yes or
            // No rather than a checkbox.
            maps.AddMoney((application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English ? "PREMIUM_DUE_EN" : "PREMIUM_DUE"), pdf.TaxReport.Sinot.PremiumDue)
                .AddCheckbox("AMENDED", pdf.TaxReport.Sinot.Amended)
                .Add("CHAUFFEURS_INCLUDED", pdf.TaxReport.Sinot.IncludesChauffeurs ? "Yes" : "No")
                .AddCheckbox("ADDRESS_CHANGED_CHECKBOX", pdf.TaxReport.CompanyInformation.AddressChange)
                .Add("WORKSITE_CLOSED", pdf.TaxReport.Sinot.ClosedDate != null ? "Closed:" : "")
                .Add("WORKSITE_CLOSED_DATE", pdf.TaxReport.Sinot.ClosedDate != null ? pdf.TaxReport.Sinot.ClosedDate.Value.ToString("yyyy-MM-dd"): null);

            // The sold label appears if any one of date, company name or account number is
            // present. Only the parts that are present are joined with ", ", so a company name
            // plus an account number gives "Name, Account" with no leading separator.
            if (pdf.TaxReport.Sinot.SoldDate != null || !string.IsNullOrWhiteSpace(pdf.TaxReport.Sinot.SoldCompanyName) || !string.IsNullOrWhiteSpace(pdf.TaxReport.Sinot.SoldAccountNo))
            {
                List<string> soldInfo = new List<string>();

                if (pdf.TaxReport.Sinot.SoldDate != null)
                    soldInfo.Add(pdf.TaxReport.Sinot.SoldDate == null ? null : pdf.TaxReport.Sinot.SoldDate.Value.ToString("yyyy-MM-dd"));

                if (!string.IsNullOrWhiteSpace(pdf.TaxReport.Sinot.SoldCompanyName))
                    soldInfo.Add(pdf.TaxReport.Sinot.SoldCompanyName);

                if (!string.IsNullOrWhiteSpace(pdf.TaxReport.Sinot.SoldAccountNo))
                    soldInfo.Add(pdf.TaxReport.Sinot.SoldAccountNo);

                maps.Add("WORKSITE_SOLD", "Sold:")
                    .Add("WORKSITE_SOLD_INFO", string.Join(", ", soldInfo));
            }

            // Handles any named condition other than Other. The "0" test excludes an enum value
            // with no named member, because its ToString returns the number.
            if (!string.IsNullOrWhiteSpace(pdf.TaxReport.Sinot.ChangeInEmployerCondition.ToString())
                && pdf.TaxReport.Sinot.ChangeInEmployerCondition != ChangeInEmployerConditionType.Other
                && pdf.TaxReport.Sinot.ChangeInEmployerCondition.ToString() != "0")
            {
                // Splits the enum name before each capital letter except the first, so a member
                // named like NewOwner becomes "New", "Owner" and is printed as "New Owner".
                string[] items = Regex.Split(pdf.TaxReport.Sinot.ChangeInEmployerCondition.ToString(), "(?<!^)(?=[A-Z])");

                maps.Add("WORKSITE_CHANGES", "Changes:")
                    .Add("WORKSITE_CHANGES_DESCRIPTION", string.Join(" ", items));

            }
            else if (pdf.TaxReport.Sinot.ChangeInEmployerCondition == ChangeInEmployerConditionType.Other
                && !string.IsNullOrWhiteSpace(pdf.TaxReport.Sinot.Other)
                && pdf.TaxReport.Sinot.Other != "0")
            {
                maps.Add("WORKSITE_CHANGES", "Changes:")
                    .Add("WORKSITE_CHANGES_DESCRIPTION", pdf.TaxReport.Sinot.Other);
            }

            // The totals include every worksite even when there are too many to list, so the
            // form's totals match the attached detail.
            if (pdf.TaxReport.Sinot.Worksites.Count > 0)
            {
                var month1 = 0;
                var month2 = 0;
                var month3 = 0;
                decimal quarterlyWagesTotal = 0.0m;

                var count = 1;
                foreach (var worksite in pdf.TaxReport.Sinot.Worksites)
                {
                    month1 += worksite.Month1;
                    month2 += worksite.Month2;
                    month3 += worksite.Month3;
                    quarterlyWagesTotal += worksite.QuarterlyWagesOfWorksite;

                    // Rows are written only when there are at most six worksites, which matches
                    // the six numbered row slots (suffixes 1 to 6) this code fills.
                    if (pdf.TaxReport.Sinot.Worksites.Count < 7)
                    {
                        maps.Add("WORKSITE_BUSINESS_NAME_" + count, worksite.BusinessName)
                            .Add("WORKSITE_ADDRESS_" + count, worksite.PhysicalAddress)
                            .Add("WORKSITE_DESCRIPTION_" + count, worksite.WorksiteDescription)
                            .Add("WORKSITE_MONTH1_" + count, worksite.Month1.ToString())
                            .Add("WORKSITE_MONTH2_" + count, worksite.Month2.ToString())
                            .Add("WORKSITE_MONTH3_" + count, worksite.Month3.ToString())
                            .Add("QUARTERLY_WAGES_WORKSITES_" + count, Decimal.Truncate(worksite.QuarterlyWagesOfWorksite).ToString());
                    }

                    count++;
                }

                // Uses the same threshold as the row check above, so exactly one of individual
                // rows or this message is produced.
                if(pdf.TaxReport.Sinot.Worksites.Count > 6)
                    maps.Add("WORKSITE_DETAIL_MESSAGE", "Ver Lista Adjunta / See attached list");

                // Wage totals are truncated, not rounded, for example 1234.99 prints as "1234".
                // Month values are plain integer sums.
                maps.Add("WORKSITE_MONTH1_TOTAL", month1.ToString())
                    .Add("WORKSITE_MONTH2_TOTAL", month2.ToString())
                    .Add("WORKSITE_MONTH3_TOTAL", month3.ToString())
                    .Add("QUARTERLY_WAGES_WORKSITES_TOTAL", Decimal.Truncate(quarterlyWagesTotal).ToString());
            }

            return maps;
        }


        /// <summary>
        /// startPosition is a zero-based index into Worksites. The loop stops once the index
        /// exceeds count, so count acts as the last index included rather than a number of items.
        /// For example, startPosition 6 and count 11 map indexes 6 through 11 as rows 1 to 6, and
        /// the list's end stops it earlier.
        /// </summary>
        public static MapDefinitions GetWorksitesMap(UnemploymentAndDisability form, int startPosition, int count)
        {
            var maps = new MapDefinitions();
            // Field suffixes restart at 1 whatever startPosition is, so each call fills the same
            // numbered row slots.
            int countWorksites = 1;

            for (int i = startPosition; i < form.Sinot.Worksites.Count; i++)
            {
                // Because this check runs before the mapping, the worksite at index count is still
                // included and the next one is not.
                if (i > count)
                    break;

                // Uses the same field names and truncation as the detail rows in GetMaps, so a
                // page can be filled by either method.
                maps.Add("WORKSITE_BUSINESS_NAME_" + countWorksites, form.Sinot.Worksites[i].BusinessName)
                    .Add("WORKSITE_ADDRESS_" + countWorksites, form.Sinot.Worksites[i].PhysicalAddress)
                    .Add("WORKSITE_DESCRIPTION_" + countWorksites, form.Sinot.Worksites[i].WorksiteDescription)
                    .Add("WORKSITE_MONTH1_" + countWorksites, form.Sinot.Worksites[i].Month1.ToString())
                    .Add("WORKSITE_MONTH2_" + countWorksites, form.Sinot.Worksites[i].Month2.ToString())
                    .Add("WORKSITE_MONTH3_" + countWorksites, form.Sinot.Worksites[i].Month3.ToString())
                    .Add("QUARTERLY_WAGES_WORKSITES_" + countWorksites, Decimal.Truncate(form.Sinot.Worksites[i].QuarterlyWagesOfWorksite).ToString());

                countWorksites++;
            }

            return maps;
        }           
    }
}
