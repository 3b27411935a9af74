/*
 * Decides whether an edited informative return differs from its stored version through two
 * separate checks: one over contractor identity, contact and address fields common to all return
 * types, and one over the fields specific to each form type. The form-specific check is a table
 * lookup. The static constructor fills a dictionary keyed by InformativeType with one comparer
 * delegate per type, and HasAmountChanges fetches and calls the delegate for the given key. Each
 * comparer downcasts both returns to its concrete class and chains != comparisons with ||. It
 * returns true at the first differing field and false only when every listed field matches.
 * Neither public method calls the other, so callers pick which checks to run.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Infrastructure.Helpers.Informatives {
    /// <summary>
    /// The only state is the comparer table, built once by the static constructor. Both public
    /// methods just read the two returns passed in and assign nothing on them.
    /// </summary>
    public static class InformativeChangeDetector {
        /// <summary>
        /// Maps each form type to a delegate that takes (original, newOne) and returns true when
        /// that form's fields differ. It holds nine keys: I480_6A, 6B, 6C, 6D, 7, 7A, 7B, 7C and
        /// 7D. The readonly modifier fixes the reference, not the contents. Nothing in this class
        /// adds entries outside the static constructor.
        /// </summary>
        private static readonly Dictionary<InformativeType, Func<InformativeReturnBase, InformativeReturnBase, bool>> HasChangesInternal;

        /// <summary>
        /// Uses the indexer rather than TryGetValue, so an InformativeType without an entry throws
        /// KeyNotFoundException instead of returning false. A new form type therefore needs its own
        /// Add in the static constructor. Despite the method name, several comparers also check
        /// non-monetary fields such as account numbers, names, dates, ids and codes. A true result
        /// means some listed form field changed, not necessarily an amount.
        /// </summary>
        public static bool HasAmountChanges(InformativeType informativeType, InformativeReturnBase original, InformativeReturnBase newOne) {
            // Example: for I480_6A, with original.Rents 1000, newOne.Rents 1200 and every other 6A
            // field equal, the lookup yields the 6A delegate. Each earlier comparison is false,
            // the Rents term is true, and the method returns true. A null original or newOne
            // passes the cast and then throws NullReferenceException on the first property read.
            return HasChangesInternal[informativeType](original, newOne);
        }

        /// <summary>
        /// Compares fields on Contractor and Contractor.PostalAddress, which every return type
        /// carries, so it needs no type key and no cast. No access uses ?., so a null return,
        /// Contractor or PostalAddress on either side throws NullReferenceException rather than
        /// counting as a change. The contractor's waiver fields are not compared here. The 6B
        /// comparer checks them instead, so for 480.6B a waiver edit surfaces through
        /// HasAmountChanges.
        /// </summary>
        public static bool HasDemographicChanges(InformativeReturnBase original, InformativeReturnBase newOne) {
            // The || chain stops at the first mismatch: a changed ContractorTypeId returns true
            // without the address being read. For any field typed as string, != compares the text
            // ordinally. Differences in case or trailing spaces count as changes, and null differs
            // from an empty string.
            return original.Contractor.ContractorTypeId != newOne.Contractor.ContractorTypeId ||
                   original.Contractor.BankAccountNo != newOne.Contractor.BankAccountNo ||
                   original.Contractor.CompanyName != newOne.Contractor.CompanyName ||
                   original.Contractor.FirstName != newOne.Contractor.FirstName ||
                   original.Contractor.MiddleName != newOne.Contractor.MiddleName ||
                   original.Contractor.LastName != newOne.Contractor.LastName ||
                   original.Contractor.SecondLastName != newOne.Contractor.SecondLastName ||
                   original.Contractor.PostalAddress.Street != newOne.Contractor.PostalAddress.Street ||
                   original.Contractor.PostalAddress.Urbanization != newOne.Contractor.PostalAddress.Urbanization ||
                   original.Contractor.PostalAddress.City != newOne.Contractor.PostalAddress.City ||
                   original.Contractor.PostalAddress.State != newOne.Contractor.PostalAddress.State ||
                   original.Contractor.PostalAddress.Zip != newOne.Contractor.PostalAddress.Zip ||
                   original.Contractor.Email != newOne.Contractor.Email ||
                   original.Contractor.ExemptCode != newOne.Contractor.ExemptCode;
        }

        /// <summary>
        /// Runs once, before either public method first executes, so the table is complete before
        /// any lookup. Each key is added with Add, so listing a key twice throws ArgumentException.
        /// An exception escaping here leaves the type unusable, and every later call throws
        /// TypeInitializationException.
        /// </summary>
        static InformativeChangeDetector() {
            // The 9 is only the initial capacity, matching the nine Add calls below. A tenth entry
            // would still be accepted and simply grow the dictionary.
            HasChangesInternal = new Dictionary<InformativeType, Func<InformativeReturnBase, InformativeReturnBase, bool>>(9);
            // The 480.6A comparer reads its amounts directly off the return object, with no Data
            // or AmountPaid wrapper as the other types use, so only the return itself has to be
            // non-null.
            HasChangesInternal.Add(InformativeType.I480_6A, (o, n) => {
                // These explicit casts tie each key to its class. A return of a different class
                // filed under this key throws InvalidCastException before any field is compared.
                // The same holds for every comparer below.
                var original = (Informative4806A)o;
                var newOne = (Informative4806A)n;

                // Eleven fields are compared. If only InterestSection05B changes, say from 0 to
                // 250, the first nine terms are false, the tenth is true, and the chain returns
                // true without reading Rents.
                return original.CommissionsAndFees != newOne.CommissionsAndFees ||
                       original.DebtDischarge != newOne.DebtDischarge ||
                       original.Dividends != newOne.Dividends ||
                       original.CapitalGainDistributions != newOne.CapitalGainDistributions ||
                       original.GrossProceeds != newOne.GrossProceeds ||
                       original.OtherPayments != newOne.OtherPayments ||
                       original.PmtsSvrsRendByCorporationsAndPartnerships != newOne.PmtsSvrsRendByCorporationsAndPartnerships ||
                       original.PmtsSvrsRendByIndividuals != newOne.PmtsSvrsRendByIndividuals ||
                       original.InterestSection04 != newOne.InterestSection04 ||
                       original.InterestSection05B != newOne.InterestSection05B ||
                       original.Rents != newOne.Rents;
            });

            // The 480.6B comparer checks three Contractor waiver fields before any amount. These
            // sit on the shared Contractor but are absent from HasDemographicChanges, so this is
            // the only place in the class where a waiver change is detected.
            HasChangesInternal.Add(InformativeType.I480_6B, (o, n) => {
                var original = (Informative4806B)o;
                var newOne = (Informative4806B)n;

                // After the waiver fields come DividendsPercent and the two expense fields.
                // AmountPaid and AmountWithheld are then compared over the same eleven names, so a
                // changed withheld figure with an unchanged paid figure still returns true. Both
                // sub-objects are dereferenced without ?., so a null AmountPaid or AmountWithheld
                // on either return throws NullReferenceException.
                return original.Contractor.HasWaiverCertificate != newOne.Contractor.HasWaiverCertificate ||
                       original.Contractor.WaiverTypeId != newOne.Contractor.WaiverTypeId ||
                       original.Contractor.WaiverNumber != newOne.Contractor.WaiverNumber ||
                       original.DividendsPercent != newOne.DividendsPercent ||
                       original.IndividualExpenses != newOne.IndividualExpenses ||
                       original.CorporationExpenses != newOne.CorporationExpenses ||
                       original.AmountPaid.CompensationPaidByIntlAsscFedSportTeam != newOne.AmountPaid.CompensationPaidByIntlAsscFedSportTeam ||
                       original.AmountPaid.Dividends15 != newOne.AmountPaid.Dividends15 ||
                       original.AmountPaid.Dividends5 != newOne.AmountPaid.Dividends5 ||
                       original.AmountPaid.DividendsIndustrialDevelopIncome != newOne.AmountPaid.DividendsIndustrialDevelopIncome ||
                       original.AmountPaid.InterestUnderSection1023_04 != newOne.AmountPaid.InterestUnderSection1023_04 ||
                       original.AmountPaid.InterestUnderSection1023_05b != newOne.AmountPaid.InterestUnderSection1023_05b ||
                       original.AmountPaid.DividendsAct142017 != newOne.AmountPaid.DividendsAct142017 ||
                       original.AmountPaid.OtherPayments != newOne.AmountPaid.OtherPayments ||
                       original.AmountPaid.PmtsJudicialOrExtraJudicialIndemn != newOne.AmountPaid.PmtsJudicialOrExtraJudicialIndemn ||
                       original.AmountPaid.PmtsSvrsRendByCorporationsAndPartnerships != newOne.AmountPaid.PmtsSvrsRendByCorporationsAndPartnerships ||
                       original.AmountPaid.PmtsSvrsRendByIndividuals != newOne.AmountPaid.PmtsSvrsRendByIndividuals ||
                       original.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam != newOne.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam ||
                       original.AmountWithheld.Dividends15 != newOne.AmountWithheld.Dividends15 ||
                       original.AmountWithheld.Dividends5 != newOne.AmountWithheld.Dividends5 ||
                       original.AmountWithheld.DividendsIndustrialDevelopIncome != newOne.AmountWithheld.DividendsIndustrialDevelopIncome ||
                       original.AmountWithheld.InterestUnderSection1023_04 != newOne.AmountWithheld.InterestUnderSection1023_04 ||
                       original.AmountWithheld.InterestUnderSection1023_05b != newOne.AmountWithheld.InterestUnderSection1023_05b ||
                       original.AmountWithheld.DividendsAct142017 != newOne.AmountWithheld.DividendsAct142017 ||
                       original.AmountWithheld.OtherPayments != newOne.AmountWithheld.OtherPayments ||
                       original.AmountWithheld.PmtsJudicialOrExtraJudicialIndemn != newOne.AmountWithheld.PmtsJudicialOrExtraJudicialIndemn ||
                       original.AmountWithheld.PmtsSvrsRendByCorporationsAndPartnerships != newOne.AmountWithheld.PmtsSvrsRendByCorporationsAndPartnerships ||
                       original.AmountWithheld.PmtsSvrsRendByIndividuals != newOne.AmountWithheld.PmtsSvrsRendByIndividuals;
            });

            // The 480.6C comparer reaches everything through Data. It compares thirteen paid
            // fields, the same thirteen withheld fields, and then the two percentages,
            // twenty-eight terms in all.
            HasChangesInternal.Add(InformativeType.I480_6C, (o, n) => {
                var original = (Informative4806C)o;
                var newOne = (Informative4806C)n;

                // A change only in DividendsPercent or RoyaltiesPercent, with every amount equal,
                // still returns true, because those are the last two terms and are reached only
                // when all amounts match. A null Data, AmountPaid or AmountWithheld on either side
                // throws NullReferenceException.
                return original.Data.AmountPaid.SalariesWagesCompensations != newOne.Data.AmountPaid.SalariesWagesCompensations ||
                       original.Data.AmountPaid.ServicesRenderedIndependentContractors != newOne.Data.AmountPaid.ServicesRenderedIndependentContractors ||
                       original.Data.AmountPaid.CompensationPaidByIntlAsscFedSportTeam != newOne.Data.AmountPaid.CompensationPaidByIntlAsscFedSportTeam ||
                       original.Data.AmountPaid.SaleOfProperty != newOne.Data.AmountPaid.SaleOfProperty ||
                       original.Data.AmountPaid.Dividends != newOne.Data.AmountPaid.Dividends ||
                       original.Data.AmountPaid.Dividends10 != newOne.Data.AmountPaid.Dividends10 ||
                       original.Data.AmountPaid.Dividends15 != newOne.Data.AmountPaid.Dividends15 ||
                       original.Data.AmountPaid.Royalties != newOne.Data.AmountPaid.Royalties ||
                       original.Data.AmountPaid.RoyaltiesGreater10Pct != newOne.Data.AmountPaid.RoyaltiesGreater10Pct ||
                       original.Data.AmountPaid.Interest != newOne.Data.AmountPaid.Interest ||
                       original.Data.AmountPaid.Rents != newOne.Data.AmountPaid.Rents ||
                       original.Data.AmountPaid.PublicShows != newOne.Data.AmountPaid.PublicShows ||
                       original.Data.AmountPaid.Others != newOne.Data.AmountPaid.Others ||

                       original.Data.AmountWithheld.SalariesWagesCompensations != newOne.Data.AmountWithheld.SalariesWagesCompensations ||
                       original.Data.AmountWithheld.ServicesRenderedIndependentContractors != newOne.Data.AmountWithheld.ServicesRenderedIndependentContractors ||
                       original.Data.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam != newOne.Data.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam ||
                       original.Data.AmountWithheld.SaleOfProperty != newOne.Data.AmountWithheld.SaleOfProperty ||
                       original.Data.AmountWithheld.Dividends != newOne.Data.AmountWithheld.Dividends ||
                       original.Data.AmountWithheld.Dividends10 != newOne.Data.AmountWithheld.Dividends10 ||
                       original.Data.AmountWithheld.Dividends15 != newOne.Data.AmountWithheld.Dividends15 ||
                       original.Data.AmountWithheld.Royalties != newOne.Data.AmountWithheld.Royalties ||
                       original.Data.AmountWithheld.RoyaltiesGreater10Pct != newOne.Data.AmountWithheld.RoyaltiesGreater10Pct ||
                       original.Data.AmountWithheld.Interest != newOne.Data.AmountWithheld.Interest ||
                       original.Data.AmountWithheld.Rents != newOne.Data.AmountWithheld.Rents ||
                       original.Data.AmountWithheld.PublicShows != newOne.Data.AmountWithheld.PublicShows ||
                       original.Data.AmountWithheld.Others != newOne.Data.AmountWithheld.Others ||

                       original.Data.DividendsPercent != newOne.Data.DividendsPercent ||
                       original.Data.RoyaltiesPercent != newOne.Data.RoyaltiesPercent;
            });

            // The 480.6D comparer reads a flat list of 27 fields on Data, with BankAccountNo last.
            // An account number edit alone therefore makes HasAmountChanges return true even
            // though it is not an amount.
            HasChangesInternal.Add(InformativeType.I480_6D, (o, n) => {
                var original = (Informative4806D)o;
                var newOne = (Informative4806D)n;

                // Paired fields such as OtherInterest and OtherInterestSubjectAlternativeTax are
                // compared separately. Moving an amount between them, e.g. 500 and 0 becoming 0
                // and 500, returns true even though their sum is unchanged.
                return original.Data.AccumulatedGain != newOne.Data.AccumulatedGain ||
                       original.Data.DistributionsAmountsSection1023_06j != newOne.Data.DistributionsAmountsSection1023_06j ||
                       original.Data.CompensationInjuriesSection1031_01b != newOne.Data.CompensationInjuriesSection1031_01b ||
                       original.Data.DistributionsNonDeductibleRetirementAccts != newOne.Data.DistributionsNonDeductibleRetirementAccts ||
                       original.Data.CompensationLiquidationCloseBusinessAct80_May30_1976 != newOne.Data.CompensationLiquidationCloseBusinessAct80_May30_1976 ||
                       original.Data.CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax != newOne.Data.CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax ||
                       original.Data.RentResidentialProperty != newOne.Data.RentResidentialProperty ||
                       original.Data.InterestObligationsUSA != newOne.Data.InterestObligationsUSA ||
                       original.Data.InterestObligationsPR != newOne.Data.InterestObligationsPR ||
                       original.Data.InterestMortgage != newOne.Data.InterestMortgage ||
                       original.Data.InterestMortgageSubjectAlternativeTax != newOne.Data.InterestMortgageSubjectAlternativeTax ||
                       original.Data.OtherInterest != newOne.Data.OtherInterest ||
                       original.Data.OtherInterestSubjectAlternativeTax != newOne.Data.OtherInterestSubjectAlternativeTax ||
                       original.Data.DividendsCooperative != newOne.Data.DividendsCooperative ||
                       original.Data.DividendsCooperativeAlternativeTax != newOne.Data.DividendsCooperativeAlternativeTax ||
                       original.Data.DividendsInternationalInsurer != newOne.Data.DividendsInternationalInsurer ||
                       original.Data.DividendsExemptBusinessesNotAlternateBasicTax != newOne.Data.DividendsExemptBusinessesNotAlternateBasicTax ||
                       original.Data.DividendsAct142017 != newOne.Data.DividendsAct142017 ||
                       original.Data.OtherDividends != newOne.Data.OtherDividends ||
                       original.Data.OtherDividendsAlternateBasicTax != newOne.Data.OtherDividendsAlternateBasicTax ||
                       original.Data.OtherDividendsNotAlternateBasicTax != newOne.Data.OtherDividendsNotAlternateBasicTax ||
                       original.Data.DebtDischarge != newOne.Data.DebtDischarge ||
                       original.Data.OtherPayments != newOne.Data.OtherPayments ||
                       original.Data.OtherPaymentsAlternativeTax != newOne.Data.OtherPaymentsAlternativeTax ||
                       original.Data.OtherInterestNotSubjectAlternateBasicTax != newOne.Data.OtherInterestNotSubjectAlternateBasicTax ||
                       original.Data.OtherPaymentsNotAlternativeTax != newOne.Data.OtherPaymentsNotAlternativeTax ||
                       original.Data.BankAccountNo != newOne.Data.BankAccountNo;
            });

            // The 480.7 comparer walks Data, Data.Amount, Data.Distributions and the
            // GovernmentPensioners and EconomicEmergency objects inside Distributions. None is
            // accessed with ?., so each must be non-null on both returns or the call throws
            // NullReferenceException.
            HasChangesInternal.Add(InformativeType.I480_7, (o, n) => {
                var original = (Informative4807)o;
                var newOne = (Informative4807)n;

                // IRANumber comes first, so an account identifier edit returns true before any
                // amount is read. Twenty-seven terms follow in all. Both
                // Amount.TaxWithheldEconomicEmergency and the three
                // Distributions.EconomicEmergency fields are compared, so a change in either place
                // is reported.
                return original.Data.IRANumber != newOne.Data.IRANumber ||
                       original.Data.Amount.TotalBalanceBeginningYear != newOne.Data.Amount.TotalBalanceBeginningYear ||
                       original.Data.Amount.ContributionsTaxableYear != newOne.Data.Amount.ContributionsTaxableYear ||
                       original.Data.Amount.RolloverContributions != newOne.Data.Amount.RolloverContributions ||
                       original.Data.Amount.RolloverWithdrawals != newOne.Data.Amount.RolloverWithdrawals ||
                       original.Data.Amount.RefundExcessContributions != newOne.Data.Amount.RefundExcessContributions ||
                       original.Data.Amount.PenaltyWithheld != newOne.Data.Amount.PenaltyWithheld ||
                       original.Data.Amount.TaxWithheldFromInterest != newOne.Data.Amount.TaxWithheldFromInterest ||
                       original.Data.Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico != newOne.Data.Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico ||
                       original.Data.Amount.TaxWithheldIncomeFromGovernmentPensioners != newOne.Data.Amount.TaxWithheldIncomeFromGovernmentPensioners ||
                       original.Data.Amount.TaxWithheldEconomicEmergency != newOne.Data.Amount.TaxWithheldEconomicEmergency ||
                       original.Data.Amount.TaxWithheldSourceNonResidents != newOne.Data.Amount.TaxWithheldSourceNonResidents ||

                       original.Data.Distributions.Contributions != newOne.Data.Distributions.Contributions ||
                       original.Data.Distributions.VoluntaryContributions != newOne.Data.Distributions.VoluntaryContributions ||
                       original.Data.Distributions.ExemptInterest != newOne.Data.Distributions.ExemptInterest ||
                       original.Data.Distributions.InterestFinancialInstitution != newOne.Data.Distributions.InterestFinancialInstitution ||
                       original.Data.Distributions.IncomeWithinPR != newOne.Data.Distributions.IncomeWithinPR ||
                       original.Data.Distributions.OtherIncome != newOne.Data.Distributions.OtherIncome ||
                       original.Data.Distributions.Prepaid10PctSection1081_06 != newOne.Data.Distributions.Prepaid10PctSection1081_06 ||
                       original.Data.Distributions.Prepaid5PctSection1081_06 != newOne.Data.Distributions.Prepaid5PctSection1081_06 ||
                       original.Data.Distributions.Prepaid8PctSection1023_23 != newOne.Data.Distributions.Prepaid8PctSection1023_23 ||

                       original.Data.Distributions.GovernmentPensioners.Contributions != newOne.Data.Distributions.GovernmentPensioners.Contributions ||
                       original.Data.Distributions.GovernmentPensioners.ElegibleInterest != newOne.Data.Distributions.GovernmentPensioners.ElegibleInterest ||
                       original.Data.Distributions.GovernmentPensioners.OtherIncome != newOne.Data.Distributions.GovernmentPensioners.OtherIncome ||

                       original.Data.Distributions.EconomicEmergency.TaxableAmount != newOne.Data.Distributions.EconomicEmergency.TaxableAmount ||
                       original.Data.Distributions.EconomicEmergency.ExemptAmount != newOne.Data.Distributions.EconomicEmergency.ExemptAmount ||
                       original.Data.Distributions.EconomicEmergency.ExemptInterest != newOne.Data.Distributions.EconomicEmergency.ExemptInterest;
            });

            // The 480.7A comparer compares joint-borrower names and JointBorrowerSSN, then the
            // loan account number and term, then the Data.Amount figures. A joint-borrower edit is
            // reported here and never by HasDemographicChanges, which reads only Contractor.
            HasChangesInternal.Add(InformativeType.I480_7A, (o, n) => {
                var original = (Informative4807A)o;
                var newOne = (Informative4807A)n;

                // For any string-typed name or number field, going from null to an empty string
                // counts as a change. LoanDiscountFeesPaid and LoanDiscountFeesPaidOrFinanced, and
                // likewise the two origination-fee fields, are separate terms, so shifting a fee
                // from one to its partner returns true.
                return original.Data.JointBorrowerFirstName != newOne.Data.JointBorrowerFirstName ||
                       original.Data.JointBorrowerMiddleName != newOne.Data.JointBorrowerMiddleName ||
                       original.Data.JointBorrowerLastName != newOne.Data.JointBorrowerLastName ||
                       original.Data.JointBorrowerSecondLastName != newOne.Data.JointBorrowerSecondLastName ||
                       original.Data.JointBorrowerSSN != newOne.Data.JointBorrowerSSN ||
                       original.Data.LoanAccountNumber != newOne.Data.LoanAccountNumber ||
                       original.Data.LoanTerm != newOne.Data.LoanTerm ||

                       original.Data.Amount.InterestPaidByBorrower != newOne.Data.Amount.InterestPaidByBorrower ||
                       original.Data.Amount.LoanDiscountFeesPaid != newOne.Data.Amount.LoanDiscountFeesPaid ||
                       original.Data.Amount.LoanOriginationFeesPaid != newOne.Data.Amount.LoanOriginationFeesPaid ||
                       original.Data.Amount.PrincipalBalance != newOne.Data.Amount.PrincipalBalance ||
                       original.Data.Amount.PropertyTaxes != newOne.Data.Amount.PropertyTaxes ||
                       original.Data.Amount.RefundInterest != newOne.Data.Amount.RefundInterest ||
                       original.Data.Amount.LoanDiscountFeesPaidOrFinanced != newOne.Data.Amount.LoanDiscountFeesPaidOrFinanced ||
                       original.Data.Amount.LoanOriginationFeesPaidOrFinanced != newOne.Data.Amount.LoanOriginationFeesPaidOrFinanced;
            });

            // The 480.7B comparer mixes two kinds of access. Data, Amount and Distributions are
            // dereferenced directly and must be non-null. ContributorInformation and its Address
            // are read through ?. and may be null on either side.
            HasChangesInternal.Add(InformativeType.I480_7B, (o, n) => {
                var original = (Informative4807B)o;
                var newOne = (Informative4807B)n;

                // Through ?., a missing ContributorInformation yields null for each of its terms.
                // So a return without ContributorInformation compares equal to one whose
                // ContributorInformation has only null fields, and no change is reported. If
                // IsForeign is a bool, the lifted != treats null and false as unequal, so a
                // missing address against a present one with IsForeign false returns true.
                return original.Data.Birthday != newOne.Data.Birthday ||
                       original.Data.PreparedForId != newOne.Data.PreparedForId ||
                       original.Data.Amount.TotalBalanceOfAccount != newOne.Data.Amount.TotalBalanceOfAccount ||
                       original.Data.Amount.ContributionsDuringTaxableYear != newOne.Data.Amount.ContributionsDuringTaxableYear ||
                       original.Data.Amount.RolloverContributions != newOne.Data.Amount.RolloverContributions ||
                       original.Data.Amount.RolloverWithdrawals != newOne.Data.Amount.RolloverWithdrawals ||
                       original.Data.Amount.RefundExcessContributions != newOne.Data.Amount.RefundExcessContributions ||
                       original.Data.Amount.TaxWithheldInterest != newOne.Data.Amount.TaxWithheldInterest ||
                       original.Data.Amount.TaxWithheldDistributions != newOne.Data.Amount.TaxWithheldDistributions ||

                       original.Data.Distributions.Contributions != newOne.Data.Distributions.Contributions ||
                       original.Data.Distributions.IncreaseTaxableInterest != newOne.Data.Distributions.IncreaseTaxableInterest ||
                       original.Data.Distributions.IncreaseExemptInterest != newOne.Data.Distributions.IncreaseExemptInterest ||
                       original.Data.Distributions.IncreaseIncomeSourcesInPR != newOne.Data.Distributions.IncreaseIncomeSourcesInPR ||
                       original.Data.Distributions.IncreaseIncomeSourcesOutPR != newOne.Data.Distributions.IncreaseIncomeSourcesOutPR ||
                       original.Data.Distributions.Prepaid != newOne.Data.Distributions.Prepaid ||

                       original.Data.ContributorInformation?.SSN != newOne.Data.ContributorInformation?.SSN ||
                       original.Data.ContributorInformation?.Relationship != newOne.Data.ContributorInformation?.Relationship ||
                       original.Data.ContributorInformation?.Name != newOne.Data.ContributorInformation?.Name ||
                       original.Data.ContributorInformation?.Address?.IsForeign != newOne.Data.ContributorInformation?.Address?.IsForeign ||
                       original.Data.ContributorInformation?.Address?.Street != newOne.Data.ContributorInformation?.Address?.Street ||
                       original.Data.ContributorInformation?.Address?.Urbanization != newOne.Data.ContributorInformation?.Address?.Urbanization ||
                       original.Data.ContributorInformation?.Address?.City != newOne.Data.ContributorInformation?.Address?.City ||
                       original.Data.ContributorInformation?.Address?.State != newOne.Data.ContributorInformation?.Address?.State ||
                       original.Data.ContributorInformation?.Address?.Zip != newOne.Data.ContributorInformation?.Address?.Zip ||
                       original.Data.ContributorInformation?.Address?.Country != newOne.Data.ContributorInformation?.Address?.Country ||

                       original.Data.BankAccountNo != newOne.Data.BankAccountNo;
            });

            // The 480.7C comparer covers account and plan identifiers, the Amount withholding
            // breakdown, the Distributions totals, the nested EconomicEmergency object and the two
            // distribution codes. Data, Amount, Distributions and EconomicEmergency are all
            // dereferenced without ?., so each must be non-null on both returns.
            HasChangesInternal.Add(InformativeType.I480_7C, (o, n) => {
                var original = (Informative4807C)o;
                var newOne = (Informative4807C)n;

                // TaxWithheldEconomicEmergency is read from Distributions itself, not from
                // Distributions.EconomicEmergency, so relocating that property means editing this
                // term too. DistributionCode1 and DistributionCode2 are compared by position.
                // Swapping the first and second codes between versions returns true even though
                // the same two codes are present.
                return original.Data.AccountNumber != newOne.Data.AccountNumber ||
                       original.Data.DatePensionStarted != newOne.Data.DatePensionStarted ||
                       original.Data.FormOfDistributionId != newOne.Data.FormOfDistributionId ||
                       original.Data.PlanOrAnnuityTypeId != newOne.Data.PlanOrAnnuityTypeId ||

                       original.Data.Amount.RolloverContributions != newOne.Data.Amount.RolloverContributions ||
                       original.Data.Amount.RolloverDistribution != newOne.Data.Amount.RolloverDistribution ||
                       original.Data.Amount.CostOfPensionOrAnnuity != newOne.Data.Amount.CostOfPensionOrAnnuity ||
                       original.Data.Amount.GovernmentalRetirementFund != newOne.Data.Amount.GovernmentalRetirementFund ||
                       original.Data.Amount.TaxWithheldAnnuityOrPeriodicPayments != newOne.Data.Amount.TaxWithheldAnnuityOrPeriodicPayments ||
                       original.Data.Amount.TaxWithheldLumpSumDistributions20Pct != newOne.Data.Amount.TaxWithheldLumpSumDistributions20Pct ||
                       original.Data.Amount.TaxWithheldLumpSumDistributions10Pct != newOne.Data.Amount.TaxWithheldLumpSumDistributions10Pct ||
                       original.Data.Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct != newOne.Data.Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct ||
                       original.Data.Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans != newOne.Data.Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans ||
                       original.Data.Amount.TaxWithheldAnnuities != newOne.Data.Amount.TaxWithheldAnnuities ||
                       original.Data.Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA != newOne.Data.Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA ||
                       original.Data.Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct != newOne.Data.Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct ||
                       original.Data.Amount.TaxWithheldRolloverRetirementSavingsAccountProgram != newOne.Data.Amount.TaxWithheldRolloverRetirementSavingsAccountProgram ||
                       original.Data.Amount.TaxWithheldNonresidentDistributions != newOne.Data.Amount.TaxWithheldNonresidentDistributions ||
                       original.Data.Amount.TaxWithheldOtherDistributions != newOne.Data.Amount.TaxWithheldOtherDistributions ||

                       original.Data.Distributions.AmountDistributed != newOne.Data.Distributions.AmountDistributed ||
                       original.Data.Distributions.TaxableAmount != newOne.Data.Distributions.TaxableAmount ||
                       original.Data.Distributions.AmountPrepaidSect108_01b9Or1012Db != newOne.Data.Distributions.AmountPrepaidSect108_01b9Or1012Db ||
                       original.Data.Distributions.AfterTaxContributions != newOne.Data.Distributions.AfterTaxContributions ||

                       original.Data.Distributions.TaxWithheldEconomicEmergency != newOne.Data.Distributions.TaxWithheldEconomicEmergency ||
                       original.Data.Distributions.EconomicEmergency.Exempt != newOne.Data.Distributions.EconomicEmergency.Exempt ||
                       original.Data.Distributions.EconomicEmergency.Taxable != newOne.Data.Distributions.EconomicEmergency.Taxable ||
                       original.Data.Distributions.EconomicEmergency.Prepayment != newOne.Data.Distributions.EconomicEmergency.Prepayment ||
                       original.Data.Distributions.EconomicEmergency.AfterTaxContributions != newOne.Data.Distributions.EconomicEmergency.AfterTaxContributions ||

                       original.Data.Distributions.DistributionCode1 != newOne.Data.Distributions.DistributionCode1 ||
                       original.Data.Distributions.DistributionCode2 != newOne.Data.Distributions.DistributionCode2;
            });

            HasChangesInternal.Add(InformativeType.I480_7D, (o, n) => {
                var original = (Informative4807D)o;
                var newOne = (Informative4807D)n;

                return original.Data.TypeId != newOne.Data.TypeId ||
                       original.Data.CustomerNumber != newOne.Data.CustomerNumber ||

                       original.Data.PaymentReceivedLine1?.AccountNumber != newOne.Data.PaymentReceivedLine1?.AccountNumber ||
                       original.Data.PaymentReceivedLine1?.TotalPaymentReceived != newOne.Data.PaymentReceivedLine1?.TotalPaymentReceived ||
                       original.Data.PaymentReceivedLine1?.AmountConstituteInterest != newOne.Data.PaymentReceivedLine1?.AmountConstituteInterest ||

                       original.Data.PaymentReceivedLine2?.AccountNumber != newOne.Data.PaymentReceivedLine2?.AccountNumber ||
                       original.Data.PaymentReceivedLine2?.TotalPaymentReceived != newOne.Data.PaymentReceivedLine2?.TotalPaymentReceived ||
                       original.Data.PaymentReceivedLine2?.AmountConstituteInterest != newOne.Data.PaymentReceivedLine2?.AmountConstituteInterest ||

                       original.Data.PaymentReceivedLine3?.AccountNumber != newOne.Data.PaymentReceivedLine3?.AccountNumber ||
                       original.Data.PaymentReceivedLine3?.TotalPaymentReceived != newOne.Data.PaymentReceivedLine3?.TotalPaymentReceived ||
                       original.Data.PaymentReceivedLine3?.AmountConstituteInterest != newOne.Data.PaymentReceivedLine3?.AmountConstituteInterest ||

                       original.Data.PaymentReceivedLine4?.AccountNumber != newOne.Data.PaymentReceivedLine4?.AccountNumber ||
                       original.Data.PaymentReceivedLine4?.TotalPaymentReceived != newOne.Data.PaymentReceivedLine4?.TotalPaymentReceived ||
                       original.Data.PaymentReceivedLine4?.AmountConstituteInterest != newOne.Data.PaymentReceivedLine4?.AmountConstituteInterest ||

                       original.Data.PaymentReceivedLine5?.AccountNumber != newOne.Data.PaymentReceivedLine5?.AccountNumber ||
                       original.Data.PaymentReceivedLine5?.TotalPaymentReceived != newOne.Data.PaymentReceivedLine5?.TotalPaymentReceived ||
                       original.Data.PaymentReceivedLine5?.AmountConstituteInterest != newOne.Data.PaymentReceivedLine5?.AmountConstituteInterest ||

                       original.Data.PaymentReceivedLine6?.AccountNumber != newOne.Data.PaymentReceivedLine6?.AccountNumber ||
                       original.Data.PaymentReceivedLine6?.TotalPaymentReceived != newOne.Data.PaymentReceivedLine6?.TotalPaymentReceived ||
                       original.Data.PaymentReceivedLine6?.AmountConstituteInterest != newOne.Data.PaymentReceivedLine6?.AmountConstituteInterest ||

                       original.Data.PaymentReceivedLine7?.AccountNumber != newOne.Data.PaymentReceivedLine7?.AccountNumber ||
                       original.Data.PaymentReceivedLine7?.TotalPaymentReceived != newOne.Data.PaymentReceivedLine7?.TotalPaymentReceived ||
                       original.Data.PaymentReceivedLine7?.AmountConstituteInterest != newOne.Data.PaymentReceivedLine7?.AmountConstituteInterest ||

                       original.Data.PaymentReceivedLine8?.AccountNumber != newOne.Data.PaymentReceivedLine8?.AccountNumber ||
                       original.Data.PaymentReceivedLine8?.TotalPaymentReceived != newOne.Data.PaymentReceivedLine8?.TotalPaymentReceived ||
                       original.Data.PaymentReceivedLine8?.AmountConstituteInterest != newOne.Data.PaymentReceivedLine8?.AmountConstituteInterest ||

                       original.Data.PaymentReceivedLine9?.AccountNumber != newOne.Data.PaymentReceivedLine9?.AccountNumber ||
                       original.Data.PaymentReceivedLine9?.TotalPaymentReceived != newOne.Data.PaymentReceivedLine9?.TotalPaymentReceived ||
                       original.Data.PaymentReceivedLine9?.AmountConstituteInterest != newOne.Data.PaymentReceivedLine9?.AmountConstituteInterest ||

                       original.Data.PaymentReceivedLine10?.AccountNumber != newOne.Data.PaymentReceivedLine10?.AccountNumber ||
                       original.Data.PaymentReceivedLine10?.TotalPaymentReceived != newOne.Data.PaymentReceivedLine10?.TotalPaymentReceived ||
                       original.Data.PaymentReceivedLine10?.AmountConstituteInterest != newOne.Data.PaymentReceivedLine10?.AmountConstituteInterest;
            });
        }
    }
}
