/*
 * Converts informative return data into the model objects that PDF forms are filled from.
 * Map7DToPdf builds a single 7D return model from the stored return, its contractor and the
 * issuing company. Each of the other methods takes the Result of one summary reducer and copies
 * its already aggregated counts, amounts and monthly figures into the matching summary form model.
 * These methods do no arithmetic and no validation, so totals shown on a form are exactly what the
 * reducer produced. The methods share no state except the static MoneyFormat field, and they can
 * be called in any order.
 */
using System;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Mappings
{
    /// <summary>
    /// Create all the class to conver to Pdf
    /// model class
    /// </summary>
    public static partial class InformativeMapping
    {
        /// <summary>
        /// Standard .NET numeric format with group separators and two fixed decimals; for example,
        /// 1234567.5m becomes "1,234,567.50" under an en-US culture, and 0m becomes "0.00". As a
        /// static field it is shared by every caller of this class.
        /// </summary>
        public static string MoneyFormat = "###,###,##0.00";

        /// <summary>
        /// Builds the 7D PDF model field by field. The Payee fields are taken from the company and
        /// its annual informative-return settings, and the Payer fields from the return's
        /// contractor. printWatermark is passed through unchanged for the renderer to use.
        /// </summary>
        public static I480_7DPdf Map7DToPdf(Informative4807D i4807D, Company company, bool printWatermark)
        {
            var result = new I480_7DPdf();
            result.PrintWatermark = printWatermark;

            // The amendment values are copied as stored. Deleted is true only when DocumentType
            // equals DocumentType.Deleted, and every other document type yields false.
            result.Amended = i4807D.Amended;
            result.AmendedDate = i4807D.AmendedDate;
            result.AmendedReason = i4807D.AmendmentReason;
            result.Deleted = i4807D.DocumentType == DocumentType.Deleted;

            result.ConfirmationNumber = i4807D.EFileConfirmationNumber;
            // The company EIN is formatted through ToEIN and the phone through PhoneFormat. The
            // name comes from CompanyHelper.GetPayerName, which is given the informative-return
            // settings along with the company.
            result.PayeeEin = company.EIN.ToEIN();
            result.PayeeName = CompanyHelper.GetPayerName(company,company.AnnualInformation.InformativeReturns);
            result.PayeePhone = company.Phone.PhoneFormat();
            result.PayeeEmail = company.Email;
            result.PayeeAddress = company.AnnualInformation.InformativeReturns.Address;

            // The contractor SSN is copied as stored, without the ToEIN formatting applied to the
            // company EIN above.
            result.PayerEinOrSsn = i4807D.Contractor.SSN;
            // True only for ContractorType.Company. The name logic below tests for Individual
            // instead, so any contractor type other than Individual gets CompanyName as its name.
            result.PayerIsCompany = i4807D.Contractor.ContractorTypeId == Data.Enums.ContractorType.Company;
            
            // Each flag compares TypeId with the first letter of an EntityType name: "I" for
            // Individual, "C" for Corporation, "P" for Partnership and "O" for Other. The four
            // letters differ, so at most one flag is true. The comparison is ordinal and
            // case-sensitive, so a value of "i" or a null TypeId leaves all four false.
            result.PayerTypeIndividual = (i4807D.Data.TypeId == Data.Enums.EntityType.Individual.ToString()[0].ToString());
            result.PayerTypeCorporation = (i4807D.Data.TypeId == Data.Enums.EntityType.Corporation.ToString()[0].ToString());
            result.PayerTypePartnership = (i4807D.Data.TypeId == Data.Enums.EntityType.Partnership.ToString()[0].ToString());
            result.PayerTypeOther = (i4807D.Data.TypeId == Data.Enums.EntityType.Other.ToString()[0].ToString());
            // For individuals the name is "First MIDDLE. Last SecondLast". The whole middle name
            // is uppercased and followed by ". " only when it is not blank. For example, "Ana",
            // "luz", "Rivera" and "Cruz" give "Ana LUZ. Rivera Cruz". With a blank middle name the
            // result is "Ana Rivera Cruz", and a missing second last name leaves a trailing space.
            result.PayerName = (i4807D.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual) ?
                $"{i4807D.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4807D.Contractor.MiddleName) ? string.Empty : i4807D.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4807D.Contractor.MiddleName) ? string.Empty : ". ")}{i4807D.Contractor.LastName} {i4807D.Contractor.SecondLastName}" :
                i4807D.Contractor.CompanyName;
            result.PayerAddress = i4807D.Contractor.PostalAddress;
            
            // Falls back to an empty string when Data or its CustomerNumber is null, so the PDF
            // model never holds null here.
            result.CustomerNumber = i4807D.Data?.CustomerNumber ?? "";
            

            // The "000000000" format left-pads with zeros to at least nine digits. For example,
            // 1234 becomes "000001234", zero prints as nine zeros, and longer numbers keep all
            // their digits.
            result.ControlNumber = i4807D.SerialNumber.ToString("000000000");
            result.ControlNumberOriginal = i4807D.OriginalSerialNumber.ToString("000000000");



            // The ten payment-received lines map one to one onto Detail1 through Detail10 in the
            // same order. The mapping keeps each line's content and position as stored.
            result.Detail1 = i4807D.Data.PaymentReceivedLine1;
            result.Detail2 = i4807D.Data.PaymentReceivedLine2;
            result.Detail3 = i4807D.Data.PaymentReceivedLine3;
            result.Detail4 = i4807D.Data.PaymentReceivedLine4;
            result.Detail5 = i4807D.Data.PaymentReceivedLine5;
            result.Detail6 = i4807D.Data.PaymentReceivedLine6;
            result.Detail7 = i4807D.Data.PaymentReceivedLine7;
            result.Detail8 = i4807D.Data.PaymentReceivedLine8;
            result.Detail9 = i4807D.Data.PaymentReceivedLine9;
            result.Detail10 = i4807D.Data.PaymentReceivedLine10;

            // The bank account number and the email are taken from the contractor, not from the
            // company.
            result.BankAccountNo = i4807D.Contractor.BankAccountNo;
            
            result.PayerEmail = i4807D.Contractor.Email;

            return result;
        }

        /// <summary>
        /// Copies the 6B1 summary reducer totals into the form model, with the record count
        /// converted to its string form for display.
        /// </summary>
        public static I480_6B1 Map6B1FromReducer(Informative4806B1SummaryReducer.Result reducerResult)
        {
            // Each TypeOfIncome is built from the paid amount, the withheld amount and a third
            // argument that is 0.0m for every income line here. Part2 pairs each month's amount
            // paid with its tax withheld in a MonthAmount.
            var result = new I480_6B1()
            {
                CompanyId = reducerResult.CompanyId,
                TotalCount = reducerResult.TotalCount.ToString(),
                Part1 = new I480_6B1Part1()
                {
                    PaymentsJudicial = new TypeOfIncome(reducerResult.PaymentsJudicial, reducerResult.WithheldPaymentsJudicial, 0.0m),
                    DividendsSubjectPreferentialRateSpecialAct = new TypeOfIncome(reducerResult.DividendsSubjectPreferentialRateSpecialAct, reducerResult.WithheldDividendsSubjectPreferentialRateSpecialAct, 0.0m),
                    DividendsWithhold15 = new TypeOfIncome(reducerResult.DividendsWithhold15, reducerResult.WithheldDividendsWithhold15, 0.0m),
                    CompensationPaidSport = new TypeOfIncome(reducerResult.CompensationPaidSport, reducerResult.WithheldCompensationPaidSport, 0.0m),
                    InterestSection04 = new TypeOfIncome(reducerResult.InterestSection04, reducerResult.WithheldInterestSection04, 0.0m),
                    InterestSection05B = new TypeOfIncome(reducerResult.InterestSection05B, reducerResult.WithheldInterestSection05B, 0.0m),
                    DividendsIndustrial = new TypeOfIncome(reducerResult.DividendsIndustrial , reducerResult.WithheldDividendsIndustrial, 0.0m),
                    DividendsAct142017 = new TypeOfIncome(reducerResult.DividendsAct142017, reducerResult.WithheldDividendsAct142017, 0.0m), 
                    OtherPayments = new TypeOfIncome(reducerResult.OtherPayments, reducerResult.WithheldOtherPayments, 0.0m)
                },
                Part2 = new I480_6B1Part2()
                {
                    January = new MonthAmount(reducerResult.AmountPaidJanuary, reducerResult.TaxWithheldJanuary),
                    February = new MonthAmount(reducerResult.AmountPaidFebruary, reducerResult.TaxWithheldFebruary),
                    March = new MonthAmount(reducerResult.AmountPaidMarch, reducerResult.TaxWithheldMarch),
                    April = new MonthAmount(reducerResult.AmountPaidApril, reducerResult.TaxWithheldApril),
                    May = new MonthAmount(reducerResult.AmountPaidMay, reducerResult.TaxWithheldMay),
                    June = new MonthAmount(reducerResult.AmountPaidJune, reducerResult.TaxWithheldJune),
                    July = new MonthAmount(reducerResult.AmountPaidJuly, reducerResult.TaxWithheldJuly),
                    August = new MonthAmount(reducerResult.AmountPaidAugust, reducerResult.TaxWithheldAugust),
                    September = new MonthAmount(reducerResult.AmountPaidSeptember, reducerResult.TaxWithheldSeptember),
                    October = new MonthAmount(reducerResult.AmountPaidOctober, reducerResult.TaxWithheldOctober),
                    November = new MonthAmount(reducerResult.AmountPaidNovember, reducerResult.TaxWithheldNovember),
                    December = new MonthAmount(reducerResult.AmountPaidDecember, reducerResult.TaxWithheldDecember)    
                }
            };

            return result;
        }

        /// <summary>
        /// Copies the SP2 summary reducer Result into the form model. The paid and withheld amounts
        /// are split into two separate sub-objects.
        /// </summary>
        public static I480_6SP2 Map4806SP2FromReducer(Informative4806SP2SummaryReducer.Result reducerResult)
        {
            // The withheld sub-object reads the reducer properties with the "Withheld" suffix. Its
            // first two members share names with members of the paid sub-object, so mixing up the
            // source properties would show paid amounts as withheld. The totals come directly from
            // TotalPaid and TotalWithheld and are not summed from the parts here.
            var result = new I480_6SP2()
            {
                CompanyId = reducerResult.CompanyId,
                AmountPaid = new I480_6SP2AmountPaid()
                {
                    PaymentsServicesIndividualsNotWithholding = reducerResult.PaymentsServicesIndividualsNotWithholding,
                    PaymentsServicesCorporationsPartnerships = reducerResult.PaymentsServicesCorporationsPartnerships,
                    PaymentsServicesIndividualsWithholding = reducerResult.PaymentsServicesIndividualsWithholding,
                    PaymentsServicesCorporationsPartnershipsWithholding = reducerResult.PaymentsServicesCorporationsPartnershipsWithholding,
                    ReimbursedExpenses = reducerResult.ReimbursedExpenses,
                    ResponsibilityPaymentHealthProviders = reducerResult.ResponsibilityPaymentHealthProviders
                },
                AmountWithheld = new I480_6SP2AmountWithheld()
                {
                    PaymentsServicesIndividualsWithholding = reducerResult.PaymentsServicesIndividualsWithholdingWithheld,
                    PaymentsServicesCorporationsPartnershipsWithholding = reducerResult.PaymentsServicesCorporationsPartnershipsWithholdingWithheld,
                    SpecialContributionProfessionalAdvisoryAct482013 = reducerResult.SpecialContributionProfessionalAdvisoryAct482013Withheld
                },
                TotalCount = reducerResult.TotalCount.ToString(),
                TotalAmountPaid = reducerResult.TotalPaid,
                TotalAmountWithheld = reducerResult.TotalWithheld
            };

            return result;
        }

        /// <summary>
        /// Copies the 30 summary reducer Result into the form model. This includes the percent
        /// values, the record count as a string, the income lines in Part1 and the monthly
        /// breakdown in Part2.
        /// </summary>
        public static I480_30 Map30FromReducer(Informative48030SummaryReducer.Result reducerResult)
        {
            // Like the 6B1 mapping, each TypeOfIncome receives a paid amount, a withheld amount
            // and 0.0m as its third argument. The last two income lines pass 0.0m as the withheld
            // amount too, so those rows show zero withholding whatever the reducer reports.
            var result = new I480_30()
            {
                CompanyId = reducerResult.CompanyId,
                DividendsPercent = reducerResult.DividendsPercent,
                RoyaltiesPercent = reducerResult.RoyaltiesPercent,
                ProfesionalAndAdvisorAct48 = reducerResult.ProfesionalAndAdvisorAct48,
                TotalCount = reducerResult.TotalCount.ToString(),

                Part1 = new I480_30Part1()
                {
                    SalariesWagesCompensations = new TypeOfIncome(reducerResult.SalariesWagesCompensations, reducerResult.SalariesWagesCompensationsWh, 0.0m),
                    ServicesRenderedIndependentContractors = new TypeOfIncome(reducerResult.ServicesRenderedIndependentContractors, reducerResult.ServicesRenderedIndependentContractorsWh, 0.0m),
                    CompensationPaidByIntlAsscFedSportTeam = new TypeOfIncome(reducerResult.CompensationPaidByIntlAsscFedSportTeam, reducerResult.CompensationPaidByIntlAsscFedSportTeamWh, 0.0m),
                    SaleOfProperty = new TypeOfIncome(reducerResult.SaleOfProperty, reducerResult.SaleOfPropertyWh, 0.0m),
                    Dividends = new TypeOfIncome(reducerResult.Dividends, reducerResult.DividendsWh, 0.0m),
                    Dividends10 = new TypeOfIncome(reducerResult.Dividends10, reducerResult.Dividends10Wh, 0.0m),
                    Dividends15 = new TypeOfIncome(reducerResult.Dividends15, reducerResult.Dividends15Wh, 0.0m),
                    Royalties = new TypeOfIncome(reducerResult.Royalties, reducerResult.RoyaltiesWh, 0.0m),
                    RoyaltiesGreater10Pct = new TypeOfIncome(reducerResult.RoyaltiesGreater10Pct, reducerResult.RoyaltiesGreater10PctWh,0.0m),
                    Interest = new TypeOfIncome(reducerResult.Interest, reducerResult.InterestWh,0.0m),
                    Rents = new TypeOfIncome(reducerResult.Rents, reducerResult.RentsWh,0.0m),
                    PublicShows = new TypeOfIncome(reducerResult.PublicShows, reducerResult.PublicShowsWh,0.0m),
                    Others = new TypeOfIncome(reducerResult.Others, reducerResult.OthersWh,0.0m),
                    PaymentsForServicesRenderedOutsideOfPuertoRico = new TypeOfIncome(reducerResult.PaymentsForServicesRenderedOutsideOfPuertoRico, 0.0m,0.0m),
                    OtherPaymentsNotSubjectWithholding = new TypeOfIncome(reducerResult.OtherPaymentsNotSubjectWithholding, 0.0m,0.0m)
                },
                Part2 = new I480_30Part2()
                {
                    January = new MonthAmount(reducerResult.AmountPaidJanuary, reducerResult.TaxWithheldJanuary),
                    February = new MonthAmount(reducerResult.AmountPaidFebruary, reducerResult.TaxWithheldFebruary),
                    March = new MonthAmount(reducerResult.AmountPaidMarch, reducerResult.TaxWithheldMarch),
                    April = new MonthAmount(reducerResult.AmountPaidApril, reducerResult.TaxWithheldApril),
                    May = new MonthAmount(reducerResult.AmountPaidMay, reducerResult.TaxWithheldMay),
                    June = new MonthAmount(reducerResult.AmountPaidJune, reducerResult.TaxWithheldJune),
                    July = new MonthAmount(reducerResult.AmountPaidJuly, reducerResult.TaxWithheldJuly),
                    August = new MonthAmount(reducerResult.AmountPaidAugust, reducerResult.TaxWithheldAugust),
                    September = new MonthAmount(reducerResult.AmountPaidSeptember, reducerResult.TaxWithheldSeptember),
                    October = new MonthAmount(reducerResult.AmountPaidOctober, reducerResult.TaxWithheldOctober),
                    November = new MonthAmount(reducerResult.AmountPaidNovember, reducerResult.TaxWithheldNovember),
                    December = new MonthAmount(reducerResult.AmountPaidDecember, reducerResult.TaxWithheldDecember)
                }
            };

            return result;
        }

        /// <summary>
        /// Maps the 7C1 summary into its form model. This form carries only tax withheld amounts,
        /// with no amounts paid.
        /// </summary>
        public static I480_7C1 Map7C1FromReducer(Informative4807C1SummaryReducer.Result reducerResult)
        {
            // Each withholding category and TotalTaxWithheld are copied directly from the reducer.
            // Part2 holds a single withheld amount per month rather than a MonthAmount pair, so
            // the months are not checked against the total here.
            var result = new I480_7C1()
            {
                CompanyId = reducerResult.CompanyId,
                TotalCount = reducerResult.TotalCount.ToString(),

                TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans = reducerResult.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans,
                TaxWithheldFromLumpSumDistributions20 = reducerResult.TaxWithheldFromLumpSumDistributions20,
                TaxWithheldFromLumpSumDistributions10 = reducerResult.TaxWithheldFromLumpSumDistributions10,
                TaxWithheldDistributionsNonQualifiedPlans = reducerResult.TaxWithheldDistributionsNonQualifiedPlans,
                TaxWithheldOtherDistributionsQualifiedPlans10 = reducerResult.TaxWithheldOtherDistributionsQualifiedPlans10,
                TaxWithheldAnnuities = reducerResult.TaxWithheldAnnuities,
                TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount = reducerResult.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount,
                TaxWithheldDistributionsRetirementSavingsAccountProgram10 = reducerResult.TaxWithheldDistributionsRetirementSavingsAccountProgram10,
                TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 = reducerResult.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10,
                TaxWithheldNonresidentsDistributions = reducerResult.TaxWithheldNonresidentsDistributions,
                TaxWithheldOtherDistributions = reducerResult.TaxWithheldOtherDistributions,
                IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane = reducerResult.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane,
                TotalTaxWithheld = reducerResult.TotalTaxWithheld,
                Part2 = new I480_7C1Part2()
                {
                    January = reducerResult.TaxWithheldJanuary,
                    February = reducerResult.TaxWithheldFebruary,
                    March = reducerResult.TaxWithheldMarch,
                    April = reducerResult.TaxWithheldApril,
                    May = reducerResult.TaxWithheldMay,
                    June = reducerResult.TaxWithheldJune,
                    July = reducerResult.TaxWithheldJuly,
                    August = reducerResult.TaxWithheldAugust,
                    September = reducerResult.TaxWithheldSeptember,
                    October = reducerResult.TaxWithheldOctober,
                    November = reducerResult.TaxWithheldNovember,
                    December = reducerResult.TaxWithheldDecember
                }
            };

            return result;
        }

        /// <summary>
        /// Maps the 7B17 summary into its form model. The category amounts, PenaltyWithheld and
        /// Total are copied from the reducer as they are, and the monthly tax withheld goes into
        /// Part3 rather than Part2.
        /// </summary>
        public static I480_7B17 Map7B17FromReducer(Informative4807B17SummaryReducer.Result reducerResult)
        {
            var result = new I480_7B17()
            {
                CompanyId = reducerResult.CompanyId,
                TotalCount = reducerResult.TotalCount.ToString(),

                Interests17Prc = reducerResult.Interests17Prc,
                IncomeFromSourcesWithingPr17Prc = reducerResult.IncomeFromSourcesWithingPr17Prc,
                IncomeFromGovermentPensioners = reducerResult.IncomeFromGovermentPensioners,
                IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency = reducerResult.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency,
                Nonresidents = reducerResult.Nonresidents,
                PenaltyWithheld = reducerResult.PenaltyWithheld,
                Total = reducerResult.Total,
                Part3 = new I480_7B17Part3()
                {
                    January = reducerResult.TaxWithheldJanuary,
                    February = reducerResult.TaxWithheldFebruary,
                    March = reducerResult.TaxWithheldMarch,
                    April = reducerResult.TaxWithheldApril,
                    May = reducerResult.TaxWithheldMay,
                    June = reducerResult.TaxWithheldJune,
                    July = reducerResult.TaxWithheldJuly,
                    August = reducerResult.TaxWithheldAugust,
                    September = reducerResult.TaxWithheldSeptember,
                    October = reducerResult.TaxWithheldOctober,
                    November = reducerResult.TaxWithheldNovember,
                    December = reducerResult.TaxWithheldDecember
                },
            };

            return result;
        }

        /// <summary>
        /// Maps the 7B17B summary the same way as the 7B17 mapping. The differences are that the
        /// educational contribution subtotal and TotalTaxWithheld are copied instead of the
        /// pension, nonresident and penalty amounts, and the monthly tax withheld again goes into
        /// Part3.
        /// </summary>
        public static I480_7B17B Map7B17BFromReducer(Informative4807B17BSummaryReducer.Result reducerResult)
        {
            var result = new I480_7B17B()
            {
                CompanyId = reducerResult.CompanyId,
                TotalCount = reducerResult.TotalCount.ToString(),

                Interests17Prc = reducerResult.Interests17Prc,
                IncomeFromSourcesWithingPr17Prc = reducerResult.IncomeFromSourcesWithingPr17Prc,
                SubtotalTaxWithheldEducationalContributionAccounts = reducerResult.SubtotalTaxWithheldEducationalContributionAccounts,
                TotalTaxWithheld = reducerResult.TotalTaxWithheld,
                Part3 = new I480_7B17BPart3()
                {
                    January = reducerResult.TaxWithheldJanuary,
                    February = reducerResult.TaxWithheldFebruary,
                    March = reducerResult.TaxWithheldMarch,
                    April = reducerResult.TaxWithheldApril,
                    May = reducerResult.TaxWithheldMay,
                    June = reducerResult.TaxWithheldJune,
                    July = reducerResult.TaxWithheldJuly,
                    August = reducerResult.TaxWithheldAugust,
                    September = reducerResult.TaxWithheldSeptember,
                    October = reducerResult.TaxWithheldOctober,
                    November = reducerResult.TaxWithheldNovember,
                    December = reducerResult.TaxWithheldDecember
                },
            };

            return result;
        }


    }
}
