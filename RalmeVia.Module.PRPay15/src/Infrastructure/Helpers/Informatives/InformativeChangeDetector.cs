/*
 * Decides whether an edited InformativeReturnBase differs from its stored counterpart, using two
 * separate checks. HasAmountChanges picks a comparer from the static HasChangesInternal table by
 * InformativeType. That comparer downcasts both objects to the matching Informative480x class and
 * compares a fixed list of properties with !=. HasDemographicChanges needs no type, because it
 * reads only Contractor fields declared on the base class. Neither method compares every property,
 * so a field missing from a list never counts as a change. The only shared state is the read-only
 * table, which the type initializer builds before first use.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay15.Data.Entities.Informatives;
using RalmeVia.Module.PRPay15.Data.Enums;

namespace RalmeVia.Module.PRPay15.Infrastructure.Helpers.Informatives
{
    /// <summary>
    /// Both checks return true as soon as one compared field differs, so they report whether
    /// something changed, not which field did. The two field lists don't overlap on Contractor:
    /// HasDemographicChanges skips the waiver fields, which only the I480_6B comparer reads. A
    /// caller that needs to know about every kind of change must call both methods.
    /// </summary>
    public static class InformativeChangeDetector
    {
        /// <summary>
        /// Holds nine comparers, one per listed InformativeType from I480_6A to I480_7D, and the
        /// initial capacity of 9 matches that count. Each lambda takes the original first and the
        /// new object second. A type with no entry makes HasAmountChanges throw
        /// KeyNotFoundException rather than return false. Any new InformativeType routed through
        /// HasAmountChanges therefore needs its own entry here.
        /// </summary>
        static readonly Dictionary<InformativeType, Func<InformativeReturnBase, InformativeReturnBase, bool>>
            HasChangesInternal =
                new Dictionary<InformativeType, Func<InformativeReturnBase, InformativeReturnBase, bool>>(9)
                {
                    {
                        InformativeType.I480_6A, (o, n) =>
                        {
                            // The explicit cast throws InvalidCastException when the argument is a
                            // different InformativeReturnBase subclass. So the key passed to
                            // HasAmountChanges must match the runtime type of both objects. A null
                            // argument passes the cast and then throws NullReferenceException at
                            // the first property read below.
                            var original = (Informative4806A)o;
                            // newOne is cast separately, so a mismatched second object fails here
                            // even when original has the right type.
                            var newOne = (Informative4806A)n;
                            // Compares ten properties read directly off Informative4806A, with no
                            // nested object in the path, so only the two objects themselves must
                            // be non-null. Each != uses the equality defined by the property's own
                            // type. Because || short-circuits, a differing CommissionsAndFees
                            // returns true without reading the other nine.
                            return original.CommissionsAndFees != newOne.CommissionsAndFees ||
                                   original.DebtDischarge != newOne.DebtDischarge ||
                                   original.Dividends != newOne.Dividends || original.GrossProceeds !=
                                   newOne.GrossProceeds ||
                                   original.InterestExceptEducationAndIRA !=
                                   newOne.InterestExceptEducationAndIRA ||
                                   original.OtherPayments != newOne.OtherPayments ||
                                   original.PartnershipsDistributions != newOne.PartnershipsDistributions ||
                                   original.PmtsSvrsRendByCorporationsAndPartnerships !=
                                   newOne.PmtsSvrsRendByCorporationsAndPartnerships ||
                                   original.PmtsSvrsRendByIndividuals != newOne.PmtsSvrsRendByIndividuals ||
                                   original.Rents != newOne.Rents;
                        }
                    },
                    {
                        InformativeType.I480_6B, (o, n) =>
                        {
                            var original = (Informative4806B)o;
                            var newOne = (Informative4806B)n;
                            // This entry also reads three waiver fields from the base Contractor
                            // object, so a change to HasWaiverCertificate, WaiverTypeId or
                            // WaiverNumber is reported as an amount change. HasDemographicChanges
                            // never sees these three fields. Next come the same eleven names
                            // twice, first under AmountPaid and then under AmountWithheld, for
                            // twenty-five comparisons in all. Contractor, AmountPaid and
                            // AmountWithheld must be non-null on both objects by the time ||
                            // reaches them.
                            return original.Contractor.HasWaiverCertificate !=
                                   newOne.Contractor.HasWaiverCertificate ||
                                   original.Contractor.WaiverTypeId != newOne.Contractor.WaiverTypeId ||
                                   original.Contractor.WaiverNumber != newOne.Contractor.WaiverNumber ||
                                   original.AmountPaid.CompensationPaidByIntlAsscFedSportTeam !=
                                   newOne.AmountPaid.CompensationPaidByIntlAsscFedSportTeam ||
                                   original.AmountPaid.Dividends15 != newOne.AmountPaid.Dividends15 ||
                                   original.AmountPaid.Dividends5 != newOne.AmountPaid.Dividends5 ||
                                   original.AmountPaid.DividendsIndustrialDevelopIncome !=
                                   newOne.AmountPaid.DividendsIndustrialDevelopIncome ||
                                   original.AmountPaid.InterestUnderSection1023_04 !=
                                   newOne.AmountPaid.InterestUnderSection1023_04 ||
                                   original.AmountPaid.InterestUnderSection1023_05b !=
                                   newOne.AmountPaid.InterestUnderSection1023_05b ||
                                   original.AmountPaid.OtherPayments != newOne.AmountPaid.OtherPayments ||
                                   original.AmountPaid.PartnershipsDistributions !=
                                   newOne.AmountPaid.PartnershipsDistributions ||
                                   original.AmountPaid.PmtsJudicialOrExtraJudicialIndemn !=
                                   newOne.AmountPaid.PmtsJudicialOrExtraJudicialIndemn ||
                                   original.AmountPaid.PmtsSvrsRendByCorporationsAndPartnerships !=
                                   newOne.AmountPaid.PmtsSvrsRendByCorporationsAndPartnerships ||
                                   original.AmountPaid.PmtsSvrsRendByIndividuals !=
                                   newOne.AmountPaid.PmtsSvrsRendByIndividuals ||
                                   original.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam !=
                                   newOne.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam ||
                                   original.AmountWithheld.Dividends15 != newOne.AmountWithheld.Dividends15 ||
                                   original.AmountWithheld.Dividends5 != newOne.AmountWithheld.Dividends5 ||
                                   original.AmountWithheld.DividendsIndustrialDevelopIncome !=
                                   newOne.AmountWithheld.DividendsIndustrialDevelopIncome ||
                                   original.AmountWithheld.InterestUnderSection1023_04 !=
                                   newOne.AmountWithheld.InterestUnderSection1023_04 ||
                                   original.AmountWithheld.InterestUnderSection1023_05b !=
                                   newOne.AmountWithheld.InterestUnderSection1023_05b ||
                                   original.AmountWithheld.OtherPayments != newOne.AmountWithheld.OtherPayments ||
                                   original.AmountWithheld.PartnershipsDistributions !=
                                   newOne.AmountWithheld.PartnershipsDistributions ||
                                   original.AmountWithheld.PmtsJudicialOrExtraJudicialIndemn !=
                                   newOne.AmountWithheld.PmtsJudicialOrExtraJudicialIndemn ||
                                   original.AmountWithheld.PmtsSvrsRendByCorporationsAndPartnerships !=
                                   newOne.AmountWithheld.PmtsSvrsRendByCorporationsAndPartnerships ||
                                   original.AmountWithheld.PmtsSvrsRendByIndividuals !=
                                   newOne.AmountWithheld.PmtsSvrsRendByIndividuals;
                        }
                    },
                    {
                        InformativeType.I480_6C, (o, n) =>
                        {
                            // Here the amounts sit one level deeper, under Data, so Data must also
                            // be non-null on both objects.
                            var original = (Informative4806C)o;
                            var newOne = (Informative4806C)n;
                            // Checks the same thirteen names under Data.AmountPaid and then under
                            // Data.AmountWithheld, paid side first. A change that exists only on
                            // the withheld side is found only after every paid comparison comes
                            // out equal. For example, if only AmountWithheld.Rents moves from 100
                            // to 120, all thirteen paid checks and the first nine withheld checks
                            // are false. Rents, the twenty-third comparison, is the one that
                            // returns true.
                            return original.Data.AmountPaid.SalariesWagesCompensations !=
                                   newOne.Data.AmountPaid.SalariesWagesCompensations ||
                                   original.Data.AmountPaid.CompensationPaidByIntlAsscFedSportTeam !=
                                   newOne.Data.AmountPaid.CompensationPaidByIntlAsscFedSportTeam ||
                                   original.Data.AmountPaid.SaleOfProperty !=
                                   newOne.Data.AmountPaid.SaleOfProperty ||
                                   original.Data.AmountPaid.Dividends != newOne.Data.AmountPaid.Dividends ||
                                   original.Data.AmountPaid.Dividends10 != newOne.Data.AmountPaid.Dividends10 ||
                                   original.Data.AmountPaid.Dividends15 != newOne.Data.AmountPaid.Dividends15 ||
                                   original.Data.AmountPaid.Royalties != newOne.Data.AmountPaid.Royalties ||
                                   original.Data.AmountPaid.RoyaltiesGreater10Pct !=
                                   newOne.Data.AmountPaid.RoyaltiesGreater10Pct ||
                                   original.Data.AmountPaid.Interest != newOne.Data.AmountPaid.Interest ||
                                   original.Data.AmountPaid.Rents != newOne.Data.AmountPaid.Rents ||
                                   original.Data.AmountPaid.PublicShows != newOne.Data.AmountPaid.PublicShows ||
                                   original.Data.AmountPaid.PartnershipsDistributions !=
                                   newOne.Data.AmountPaid.PartnershipsDistributions ||
                                   original.Data.AmountPaid.Others != newOne.Data.AmountPaid.Others ||
                                   original.Data.AmountWithheld.SalariesWagesCompensations !=
                                   newOne.Data.AmountWithheld.SalariesWagesCompensations ||
                                   original.Data.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam !=
                                   newOne.Data.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam ||
                                   original.Data.AmountWithheld.SaleOfProperty !=
                                   newOne.Data.AmountWithheld.SaleOfProperty ||
                                   original.Data.AmountWithheld.Dividends != newOne.Data.AmountWithheld.Dividends ||
                                   original.Data.AmountWithheld.Dividends10 !=
                                   newOne.Data.AmountWithheld.Dividends10 ||
                                   original.Data.AmountWithheld.Dividends15 !=
                                   newOne.Data.AmountWithheld.Dividends15 ||
                                   original.Data.AmountWithheld.Royalties != newOne.Data.AmountWithheld.Royalties ||
                                   original.Data.AmountWithheld.RoyaltiesGreater10Pct !=
                                   newOne.Data.AmountWithheld.RoyaltiesGreater10Pct ||
                                   original.Data.AmountWithheld.Interest != newOne.Data.AmountWithheld.Interest ||
                                   original.Data.AmountWithheld.Rents != newOne.Data.AmountWithheld.Rents ||
                                   original.Data.AmountWithheld.PublicShows !=
                                   newOne.Data.AmountWithheld.PublicShows ||
                                   original.Data.AmountWithheld.PartnershipsDistributions !=
                                   newOne.Data.AmountWithheld.PartnershipsDistributions ||
                                   original.Data.AmountWithheld.Others != newOne.Data.AmountWithheld.Others;
                        }
                    },
                    {
                        InformativeType.I480_6D, (o, n) =>
                        {
                            var original = (Informative4806D)o;
                            var newOne = (Informative4806D)n;
                            // Compares twenty-three fields that sit directly under Data, with no
                            // further nesting. The last one, BankAccountNo, is not an amount, yet
                            // an edit to it is reported here as an amount change.
                            // HasDemographicChanges compares a different field,
                            // Contractor.BankAccountNo, so the two bank account fields are tracked
                            // by different methods.
                            return original.Data.AccumulatedGain != newOne.Data.AccumulatedGain ||
                                   original.Data.DistributionsAmountsSection1023_06j !=
                                   newOne.Data.DistributionsAmountsSection1023_06j ||
                                   original.Data.CompensationInjuriesSection1031_01b !=
                                   newOne.Data.CompensationInjuriesSection1031_01b ||
                                   original.Data.DistributionsNonDeductibleRetirementAccts !=
                                   newOne.Data.DistributionsNonDeductibleRetirementAccts ||
                                   original.Data.CompensationLiquidationCloseBusinessAct80_May30_1976 !=
                                   newOne.Data.CompensationLiquidationCloseBusinessAct80_May30_1976 ||
                                   original.Data.CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax !=
                                   newOne.Data.CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax ||
                                   original.Data.RentResidentialProperty != newOne.Data.RentResidentialProperty ||
                                   original.Data.InterestObligationsUSA != newOne.Data.InterestObligationsUSA ||
                                   original.Data.InterestObligationsPR != newOne.Data.InterestObligationsPR ||
                                   original.Data.InterestMortgage != newOne.Data.InterestMortgage ||
                                   original.Data.InterestMortgageSubjectAlternativeTax !=
                                   newOne.Data.InterestMortgageSubjectAlternativeTax ||
                                   original.Data.OtherInterest != newOne.Data.OtherInterest ||
                                   original.Data.OtherInterestSubjectAlternativeTax !=
                                   newOne.Data.OtherInterestSubjectAlternativeTax ||
                                   original.Data.DividendsLimitedDividends !=
                                   newOne.Data.DividendsLimitedDividends ||
                                   original.Data.DividendsLimitedDividendsAlternativeTax !=
                                   newOne.Data.DividendsLimitedDividendsAlternativeTax ||
                                   original.Data.DividendsCooperative != newOne.Data.DividendsCooperative ||
                                   original.Data.DividendsCooperativeAlternativeTax !=
                                   newOne.Data.DividendsCooperativeAlternativeTax ||
                                   original.Data.DividendsInternationalInsurer !=
                                   newOne.Data.DividendsInternationalInsurer ||
                                   original.Data.DividendsPrepayment != newOne.Data.DividendsPrepayment ||
                                   original.Data.DebtDischarge != newOne.Data.DebtDischarge ||
                                   original.Data.OtherPayments != newOne.Data.OtherPayments ||
                                   original.Data.OtherPaymentsAlternativeTax !=
                                   newOne.Data.OtherPaymentsAlternativeTax ||
                                   original.Data.BankAccountNo != newOne.Data.BankAccountNo;
                        }
                    },
                    {
                        InformativeType.I480_7, (o, n) =>
                        {
                            var original = (Informative4807)o;
                            var newOne = (Informative4807)n;
                            // Compares twenty-three fields across three nesting levels: IRANumber,
                            // ten under Data.Amount, nine under Data.Distributions and three under
                            // Data.Distributions.GovernmentPensioners. Because || stops early, a
                            // null GovernmentPensioners throws only when all twenty earlier fields
                            // are equal. When an earlier field differs, the method returns true
                            // before that object is ever read.
                            return original.Data.IRANumber != newOne.Data.IRANumber ||
                                   original.Data.Amount.TotalBalanceBeginningYear !=
                                   newOne.Data.Amount.TotalBalanceBeginningYear ||
                                   original.Data.Amount.ContributionsTaxableYear !=
                                   newOne.Data.Amount.ContributionsTaxableYear ||
                                   original.Data.Amount.RolloverContributions !=
                                   newOne.Data.Amount.RolloverContributions ||
                                   original.Data.Amount.RolloverWithdrawals !=
                                   newOne.Data.Amount.RolloverWithdrawals ||
                                   original.Data.Amount.RefundExcessContributions !=
                                   newOne.Data.Amount.RefundExcessContributions ||
                                   original.Data.Amount.PenaltyWithheld != newOne.Data.Amount.PenaltyWithheld ||
                                   original.Data.Amount.TaxWithheldFromInterest !=
                                   newOne.Data.Amount.TaxWithheldFromInterest ||
                                   original.Data.Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico !=
                                   newOne.Data.Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico ||
                                   original.Data.Amount.TaxWithheldIncomeFromGovernmentPensioners !=
                                   newOne.Data.Amount.TaxWithheldIncomeFromGovernmentPensioners ||
                                   original.Data.Amount.TaxWithheldSourceNonResidents !=
                                   newOne.Data.Amount.TaxWithheldSourceNonResidents ||
                                   original.Data.Distributions.Contributions !=
                                   newOne.Data.Distributions.Contributions ||
                                   original.Data.Distributions.VoluntaryContributions !=
                                   newOne.Data.Distributions.VoluntaryContributions ||
                                   original.Data.Distributions.ExemptInterest !=
                                   newOne.Data.Distributions.ExemptInterest ||
                                   original.Data.Distributions.InterestFinancialInstitution !=
                                   newOne.Data.Distributions.InterestFinancialInstitution ||
                                   original.Data.Distributions.IncomeWithinPR !=
                                   newOne.Data.Distributions.IncomeWithinPR ||
                                   original.Data.Distributions.OtherIncome !=
                                   newOne.Data.Distributions.OtherIncome ||
                                   original.Data.Distributions.Prepaid10PctSection1081_06 !=
                                   newOne.Data.Distributions.Prepaid10PctSection1081_06 ||
                                   original.Data.Distributions.Prepaid5PctSection1081_06 !=
                                   newOne.Data.Distributions.Prepaid5PctSection1081_06 ||
                                   original.Data.Distributions.Prepaid8PctSection1023_23 !=
                                   newOne.Data.Distributions.Prepaid8PctSection1023_23 ||
                                   original.Data.Distributions.GovernmentPensioners.Contributions !=
                                   newOne.Data.Distributions.GovernmentPensioners.Contributions ||
                                   original.Data.Distributions.GovernmentPensioners.ElegibleInterest !=
                                   newOne.Data.Distributions.GovernmentPensioners.ElegibleInterest ||
                                   original.Data.Distributions.GovernmentPensioners.OtherIncome !=
                                   newOne.Data.Distributions.GovernmentPensioners.OtherIncome;
                        }
                    },
                    {
                        InformativeType.I480_7A, (o, n) =>
                        {
                            var original = (Informative4807A)o;
                            var newOne = (Informative4807A)n;
                            // The four identifying fields under Data are compared before the eight
                            // under Data.Amount. So a changed LoanTerm returns true without
                            // reading Data.Amount, which then doesn't need to be non-null on that
                            // path.
                            return original.Data.JointBorrowerName != newOne.Data.JointBorrowerName ||
                                   original.Data.JointBorrowerSSN != newOne.Data.JointBorrowerSSN ||
                                   original.Data.LoanAccountNumber != newOne.Data.LoanAccountNumber ||
                                   original.Data.LoanTerm != newOne.Data.LoanTerm ||
                                   original.Data.Amount.InterestPaidByBorrower !=
                                   newOne.Data.Amount.InterestPaidByBorrower ||
                                   original.Data.Amount.LoanDiscountFeesPaid !=
                                   newOne.Data.Amount.LoanDiscountFeesPaid ||
                                   original.Data.Amount.LoanOriginationFeesPaid !=
                                   newOne.Data.Amount.LoanOriginationFeesPaid ||
                                   original.Data.Amount.PrincipalBalance !=
                                   newOne.Data.Amount.PrincipalBalance ||
                                   original.Data.Amount.PropertyTaxes != newOne.Data.Amount.PropertyTaxes ||
                                   original.Data.Amount.RefundInterest != newOne.Data.Amount.RefundInterest ||
                                   original.Data.Amount.LoanDiscountFeesPaidOrFinanced !=
                                   newOne.Data.Amount.LoanDiscountFeesPaidOrFinanced ||
                                   original.Data.Amount.LoanOriginationFeesPaidOrFinanced !=
                                   newOne.Data.Amount.LoanOriginationFeesPaidOrFinanced;
                        }
                    },
                    {
                        InformativeType.I480_7B, (o, n) =>
                        {
                            var original = (Informative4807B)o;
                            var newOne = (Informative4807B)n;
                            // Besides seven Amount fields and six Distributions fields, this entry
                            // compares Birthday, PreparedForId and the whole
                            // ContributorInformation block. That block includes its Address, so an
                            // edit to the contributor's name or address counts as an amount
                            // change. This address check includes IsForeign and Country, which
                            // HasDemographicChanges does not read for Contractor.PostalAddress.
                            // ContributorInformation and its Address must be non-null once the
                            // comparisons reach them.
                            return original.Data.Birthday != newOne.Data.Birthday ||
                                   original.Data.PreparedForId != newOne.Data.PreparedForId ||
                                   original.Data.Amount.TotalBalanceOfAccount !=
                                   newOne.Data.Amount.TotalBalanceOfAccount ||
                                   original.Data.Amount.ContributionsDuringTaxableYear !=
                                   newOne.Data.Amount.ContributionsDuringTaxableYear ||
                                   original.Data.Amount.RolloverContributions !=
                                   newOne.Data.Amount.RolloverContributions ||
                                   original.Data.Amount.RolloverWithdrawals !=
                                   newOne.Data.Amount.RolloverWithdrawals ||
                                   original.Data.Amount.RefundExcessContributions !=
                                   newOne.Data.Amount.RefundExcessContributions ||
                                   original.Data.Amount.TaxWithheldInterest !=
                                   newOne.Data.Amount.TaxWithheldInterest ||
                                   original.Data.Amount.TaxWithheldDistributions !=
                                   newOne.Data.Amount.TaxWithheldDistributions ||
                                   original.Data.Distributions.Contributions !=
                                   newOne.Data.Distributions.Contributions ||
                                   original.Data.Distributions.IncreaseTaxableInterest !=
                                   newOne.Data.Distributions.IncreaseTaxableInterest ||
                                   original.Data.Distributions.IncreaseExemptInterest !=
                                   newOne.Data.Distributions.IncreaseExemptInterest ||
                                   original.Data.Distributions.IncreaseIncomeSourcesInPR !=
                                   newOne.Data.Distributions.IncreaseIncomeSourcesInPR ||
                                   original.Data.Distributions.IncreaseIncomeSourcesOutPR !=
                                   newOne.Data.Distributions.IncreaseIncomeSourcesOutPR ||
                                   original.Data.Distributions.Prepaid != newOne.Data.Distributions.Prepaid ||
                                   original.Data.ContributorInformation.SSN !=
                                   newOne.Data.ContributorInformation.SSN ||
                                   original.Data.ContributorInformation.Relationship !=
                                   newOne.Data.ContributorInformation.Relationship ||
                                   original.Data.ContributorInformation.Name !=
                                   newOne.Data.ContributorInformation.Name ||
                                   original.Data.ContributorInformation.Address.IsForeign !=
                                   newOne.Data.ContributorInformation.Address.IsForeign ||
                                   original.Data.ContributorInformation.Address.Street !=
                                   newOne.Data.ContributorInformation.Address.Street ||
                                   original.Data.ContributorInformation.Address.Urbanization !=
                                   newOne.Data.ContributorInformation.Address.Urbanization ||
                                   original.Data.ContributorInformation.Address.City !=
                                   newOne.Data.ContributorInformation.Address.City ||
                                   original.Data.ContributorInformation.Address.State !=
                                   newOne.Data.ContributorInformation.Address.State ||
                                   original.Data.ContributorInformation.Address.Zip !=
                                   newOne.Data.ContributorInformation.Address.Zip ||
                                   original.Data.ContributorInformation.Address.Country !=
                                   newOne.Data.ContributorInformation.Address.Country;
                        }
                    },
                    {
                        InformativeType.I480_7C, (o, n) =>
                        {
                            var original = (Informative4807C)o;
                            var newOne = (Informative4807C)n;
                            // Compares four identifying fields, fifteen Data.Amount fields and
                            // nine Data.Distributions fields. BreakdownTotal is compared as a
                            // stored value and is not recomputed from the four breakdown parts
                            // listed before it. So a changed total alongside unchanged parts is
                            // still caught, and changed parts are caught even if the stored total
                            // stays the same.
                            return original.Data.AccountNumber != newOne.Data.AccountNumber ||
                                   original.Data.DatePensionStarted !=
                                   newOne.Data.DatePensionStarted ||
                                   original.Data.FormOfDistributionId !=
                                   newOne.Data.FormOfDistributionId ||
                                   original.Data.PlanOrAnnuityTypeId !=
                                   newOne.Data.PlanOrAnnuityTypeId ||
                                   original.Data.Amount.RolloverContributions !=
                                   newOne.Data.Amount.RolloverContributions ||
                                   original.Data.Amount.RolloverDistribution !=
                                   newOne.Data.Amount.RolloverDistribution ||
                                   original.Data.Amount.CostOfPensionOrAnnuity !=
                                   newOne.Data.Amount.CostOfPensionOrAnnuity ||
                                   original.Data.Amount.GovernmentalRetirementFund !=
                                   newOne.Data.Amount.GovernmentalRetirementFund ||
                                   original.Data.Amount.TaxWithheldAnnuityOrPeriodicPayments !=
                                   newOne.Data.Amount.TaxWithheldAnnuityOrPeriodicPayments ||
                                   original.Data.Amount.TaxWithheldLumpSumDistributions20Pct !=
                                   newOne.Data.Amount.TaxWithheldLumpSumDistributions20Pct ||
                                   original.Data.Amount.TaxWithheldLumpSumDistributions10Pct !=
                                   newOne.Data.Amount.TaxWithheldLumpSumDistributions10Pct ||
                                   original.Data.Amount.TaxWithheldLumpSumDistributions8Pct !=
                                   newOne.Data.Amount.TaxWithheldLumpSumDistributions8Pct ||
                                   original.Data.Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct !=
                                   newOne.Data.Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct ||
                                   original.Data.Amount.TaxWithheldOtherDistributionsOfNonQualifiedPlans !=
                                   newOne.Data.Amount.TaxWithheldOtherDistributionsOfNonQualifiedPlans ||
                                   original.Data.Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA !=
                                   newOne.Data.Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA ||
                                   original.Data.Amount
                                       .TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct !=
                                   newOne.Data.Amount
                                       .TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct ||
                                   original.Data.Amount.TaxWithheldRolloverRetirementSavingsAccountProgram !=
                                   newOne.Data.Amount.TaxWithheldRolloverRetirementSavingsAccountProgram ||
                                   original.Data.Amount.TaxWithheldNonresidentDistributions !=
                                   newOne.Data.Amount.TaxWithheldNonresidentDistributions ||
                                   original.Data.Amount.TaxWithheldOtherDistributions !=
                                   newOne.Data.Amount.TaxWithheldOtherDistributions ||
                                   original.Data.Distributions.AmountDistributed !=
                                   newOne.Data.Distributions.AmountDistributed ||
                                   original.Data.Distributions.TaxableAmount !=
                                   newOne.Data.Distributions.TaxableAmount ||
                                   original.Data.Distributions.AmountPrepaidSect108_01b9Or1012Db !=
                                   newOne.Data.Distributions.AmountPrepaidSect108_01b9Or1012Db ||
                                   original.Data.Distributions.BreakdownDeferredContributions !=
                                   newOne.Data.Distributions.BreakdownDeferredContributions ||
                                   original.Data.Distributions.BreakdownAfterTaxContributions !=
                                   newOne.Data.Distributions.BreakdownAfterTaxContributions ||
                                   original.Data.Distributions.BreakdownIncomeAccretion !=
                                   newOne.Data.Distributions.BreakdownIncomeAccretion ||
                                   original.Data.Distributions.BreakdownOthers !=
                                   newOne.Data.Distributions.BreakdownOthers ||
                                   original.Data.Distributions.BreakdownTotal !=
                                   newOne.Data.Distributions.BreakdownTotal ||
                                   original.Data.Distributions.DistributionCode !=
                                   newOne.Data.Distributions.DistributionCode;
                        }
                    },
                    {
                        InformativeType.I480_7D, (o, n) =>
                        {
                            var original = (Informative4807D)o;
                            var newOne = (Informative4807D)n;
                            // This is the only entry that uses ?. on nested objects, so any of the
                            // ten PaymentReceivedLine objects may be null on either side without
                            // throwing. A line that is null on both sides yields null against null
                            // and counts as unchanged. If original.Data.PaymentReceivedLine2 is
                            // null and the new one has TotalPaymentReceived 50, null is compared
                            // with 50 and the result is true. A line present on only one side
                            // counts as a change only where one of its three compared properties
                            // is non-null. Data itself is still read without ?., so it must be
                            // non-null.
                            return original.Data.TypeId != newOne.Data.TypeId ||
                                   original.Data.CustomerNumber != newOne.Data.CustomerNumber ||
                                   original.Data.PaymentReceivedLine1?.AccountNumber !=
                                   newOne.Data.PaymentReceivedLine1?.AccountNumber ||
                                   original.Data.PaymentReceivedLine1?.TotalPaymentReceived !=
                                   newOne.Data.PaymentReceivedLine1?.TotalPaymentReceived ||
                                   original.Data.PaymentReceivedLine1?.AmountConstituteInterest !=
                                   newOne.Data.PaymentReceivedLine1?.AmountConstituteInterest ||
                                   original.Data.PaymentReceivedLine2?.AccountNumber !=
                                   newOne.Data.PaymentReceivedLine2?.AccountNumber ||
                                   original.Data.PaymentReceivedLine2?.TotalPaymentReceived !=
                                   newOne.Data.PaymentReceivedLine2?.TotalPaymentReceived ||
                                   original.Data.PaymentReceivedLine2?.AmountConstituteInterest !=
                                   newOne.Data.PaymentReceivedLine2?.AmountConstituteInterest ||
                                   original.Data.PaymentReceivedLine3?.AccountNumber !=
                                   newOne.Data.PaymentReceivedLine3?.AccountNumber ||
                                   original.Data.PaymentReceivedLine3?.TotalPaymentReceived !=
                                   newOne.Data.PaymentReceivedLine3?.TotalPaymentReceived ||
                                   original.Data.PaymentReceivedLine3?.AmountConstituteInterest !=
                                   newOne.Data.PaymentReceivedLine3?.AmountConstituteInterest ||
                                   original.Data.PaymentReceivedLine4?.AccountNumber !=
                                   newOne.Data.PaymentReceivedLine4?.AccountNumber ||
                                   original.Data.PaymentReceivedLine4?.TotalPaymentReceived !=
                                   newOne.Data.PaymentReceivedLine4?.TotalPaymentReceived ||
                                   original.Data.PaymentReceivedLine4?.AmountConstituteInterest !=
                                   newOne.Data.PaymentReceivedLine4?.AmountConstituteInterest ||
                                   original.Data.PaymentReceivedLine5?.AccountNumber !=
                                   newOne.Data.PaymentReceivedLine5?.AccountNumber ||
                                   original.Data.PaymentReceivedLine5?.TotalPaymentReceived !=
                                   newOne.Data.PaymentReceivedLine5?.TotalPaymentReceived ||
                                   original.Data.PaymentReceivedLine5?.AmountConstituteInterest !=
                                   newOne.Data.PaymentReceivedLine5?.AmountConstituteInterest ||
                                   original.Data.PaymentReceivedLine6?.AccountNumber !=
                                   newOne.Data.PaymentReceivedLine6?.AccountNumber ||
                                   original.Data.PaymentReceivedLine6?.TotalPaymentReceived !=
                                   newOne.Data.PaymentReceivedLine6?.TotalPaymentReceived ||
                                   original.Data.PaymentReceivedLine6?.AmountConstituteInterest !=
                                   newOne.Data.PaymentReceivedLine6?.AmountConstituteInterest ||
                                   original.Data.PaymentReceivedLine7?.AccountNumber !=
                                   newOne.Data.PaymentReceivedLine7?.AccountNumber ||
                                   original.Data.PaymentReceivedLine7?.TotalPaymentReceived !=
                                   newOne.Data.PaymentReceivedLine7?.TotalPaymentReceived ||
                                   original.Data.PaymentReceivedLine7?.AmountConstituteInterest !=
                                   newOne.Data.PaymentReceivedLine7?.AmountConstituteInterest ||
                                   original.Data.PaymentReceivedLine8?.AccountNumber !=
                                   newOne.Data.PaymentReceivedLine8?.AccountNumber ||
                                   original.Data.PaymentReceivedLine8?.TotalPaymentReceived !=
                                   newOne.Data.PaymentReceivedLine8?.TotalPaymentReceived ||
                                   original.Data.PaymentReceivedLine8?.AmountConstituteInterest !=
                                   newOne.Data.PaymentReceivedLine8?.AmountConstituteInterest ||
                                   original.Data.PaymentReceivedLine9?.AccountNumber !=
                                   newOne.Data.PaymentReceivedLine9?.AccountNumber ||
                                   original.Data.PaymentReceivedLine9?.TotalPaymentReceived !=
                                   newOne.Data.PaymentReceivedLine9?.TotalPaymentReceived ||
                                   original.Data.PaymentReceivedLine9?.AmountConstituteInterest !=
                                   newOne.Data.PaymentReceivedLine9?.AmountConstituteInterest ||
                                   original.Data.PaymentReceivedLine10?.AccountNumber !=
                                   newOne.Data.PaymentReceivedLine10?.AccountNumber ||
                                   original.Data.PaymentReceivedLine10?.TotalPaymentReceived !=
                                   newOne.Data.PaymentReceivedLine10?.TotalPaymentReceived ||
                                   original.Data.PaymentReceivedLine10?.AmountConstituteInterest !=
                                   newOne.Data.PaymentReceivedLine10?.AmountConstituteInterest;
                        }
                    }
                };

        /// <summary>
        /// Despite its name, the comparer it runs may also include non-amount fields, such as the
        /// waiver, bank account, contributor and identifier fields noted above. The result is true
        /// when any listed field differs and false when all are equal, including when both
        /// arguments are the same instance.
        /// </summary>
        public static bool HasAmountChanges(InformativeType informativeType, InformativeReturnBase original,
            InformativeReturnBase newOne)
        {
            // informativeType is not checked against the runtime types of the arguments. A key
            // missing from the table throws KeyNotFoundException, and a key that doesn't match the
            // objects throws InvalidCastException inside the lambda. For example, passing I480_6C
            // with two Informative4806A objects fails at the cast rather than returning false.
            return HasChangesInternal[informativeType](original, newOne);
        }

        /// <summary>
        /// Works for any subclass, because it reads only Contractor, which is declared on
        /// InformativeReturnBase. It compares twelve fields: seven Contractor fields and five of
        /// its PostalAddress.
        /// </summary>
        public static bool HasDemographicChanges(InformativeReturnBase original, InformativeReturnBase newOne)
        {
            // Contractor and Contractor.PostalAddress must be non-null on both objects, because
            // neither is read with ?.. The address is compared only on Street, Urbanization, City,
            // State and Zip, so an edit to any other member of PostalAddress returns false here.
            // ContractorTypeId is compared first, so a change of contractor type returns true
            // without reading the name or address fields.
            return
                original.Contractor.ContractorTypeId != newOne.Contractor.ContractorTypeId ||
                original.Contractor.BankAccountNo != newOne.Contractor.BankAccountNo ||
                original.Contractor.CompanyName != newOne.Contractor.CompanyName ||
                original.Contractor.FirstName != newOne.Contractor.FirstName ||
                original.Contractor.MiddleName != newOne.Contractor.MiddleName ||
                original.Contractor.LastName != newOne.Contractor.LastName ||
                original.Contractor.SecondLastName != newOne.Contractor.SecondLastName ||
                original.Contractor.PostalAddress.Street != newOne.Contractor.PostalAddress.Street ||
                original.Contractor.PostalAddress.Urbanization !=
                newOne.Contractor.PostalAddress.Urbanization ||
                original.Contractor.PostalAddress.City != newOne.Contractor.PostalAddress.City ||
                original.Contractor.PostalAddress.State != newOne.Contractor.PostalAddress.State ||
                original.Contractor.PostalAddress.Zip != newOne.Contractor.PostalAddress.Zip;
        }
    }
}
