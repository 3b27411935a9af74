/*
 * Turns stored 480.7 and 480.7A informative-return entities, plus the issuing company, into flat
 * PDF models whose fields are mostly preformatted strings. Each method copies the entity's header
 * (amendment details, deletion flag, e-file confirmation, serial numbers), the company's payer
 * identity and contact data, and the contractor's identity, then formats the amounts with
 * MoneyFormat. Map7ToPdf also recomputes the distribution total on the entity itself and uses it
 * to pick the purpose box to mark, so the passed entity is changed as a side effect. The two
 * methods are independent and neither calls the other.
 */
using RalmeVia.Module.PRPay20.Data.Entities;
using RalmeVia.Module.PRPay20.Data.Enums;
using RalmeVia.Module.PRPay20.Infrastructure.Helpers;
using RalmeVia.Module.PRPay20.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay20.Mappings
{
    public static partial class InformativeMapping
    {
        /// <summary>
        /// Data, Contractor and company.AnnualInformation.InformativeReturns are dereferenced
        /// directly, so callers must supply them non-null. Data.Amount and Data.Distributions may
        /// be null, in which case every field read from them becomes an empty string instead of a
        /// formatted amount.
        /// </summary>
        public static I480_7Pdf Map7ToPdf(Data.Entities.Informatives.Informative4807 i4807, Company company, bool printWatermark)
        {
            // Total is recomputed here and written back onto the entity, so any stored Total is
            // replaced before printing. The recomputation is skipped when Distributions is null,
            // matching the null-conditional access used by later lines.
            var distribution = i4807.Data.Distributions;
            // The sum adds the stored Subtotal of GovernmentPensioners and EconomicEmergency
            // rather than their component fields, and neither subtotal is recomputed here. Both
            // sub-objects are dereferenced without a null check, so they must exist whenever
            // Distributions does.
            if (distribution != null)
            distribution.Total = (distribution.Contributions
                + distribution.VoluntaryContributions
                + distribution.ExemptInterest
                + distribution.InterestFinancialInstitution
                + distribution.OtherIncome
                + distribution.IncomeWithinPR
                + distribution.GovernmentPensioners.Subtotal
                + distribution.EconomicEmergency.Subtotal
                + distribution.Prepaid5PctSection1081_06
                + distribution.Prepaid10PctSection1081_06
                + distribution.Prepaid8PctSection1023_23).RoundAway(2);


            // Both is the starting value and is kept when neither side has a positive amount; the
            // three checks below then override it in order. With any contribution field at 500 and
            // Total at 0, the result is Contributions. With no positive contribution field and
            // Total at 200, it is Distributions. With both positive, it ends as Both. A null
            // Amount or Distributions makes the lifted comparisons false.
            IndicatePurpose indicatePurpose = IndicatePurpose.Both;
            //Contributions
            if (i4807.Data?.Amount?.ContributionsTaxableYear > 0 || i4807.Data?.Amount?.RolloverContributions > 0 || i4807.Data?.Amount?.RolloverWithdrawals > 0 || i4807.Data?.Amount?.RefundExcessContributions > 0)
            {
                indicatePurpose = IndicatePurpose.Contributions;
            }

            //Distributions
            if (i4807.Data?.Distributions?.Total > 0)
            {
                // This runs after the contributions check, so a positive Total replaces
                // Contributions here; the next block sets Both again when contribution amounts are
                // also positive.
                indicatePurpose = IndicatePurpose.Distributions;
            }

            //Both
            if ((i4807.Data?.Amount?.ContributionsTaxableYear > 0 || i4807.Data?.Amount?.RolloverContributions > 0 || i4807.Data?.Amount?.RolloverWithdrawals > 0 || i4807.Data?.Amount?.RefundExcessContributions > 0)
                && i4807.Data.Distributions?.Total > 0)
            {
                indicatePurpose = IndicatePurpose.Both;
            }

            // For an individual, the name joins first name, an uppercased middle name followed by
            // ". ", last name and second last name. Names F, m, L, S give "F M. L S"; a blank
            // middle name gives "F L S". Other contractor types use CompanyName. The same SSN
            // field is formatted with ToSSN for individuals and ToEIN otherwise. Control numbers
            // are zero-padded to nine digits, so serial 1234 prints as "000001234".
            var map = new I480_7Pdf
            {
                PrintWatermark = printWatermark,
                Amended = i4807.Amended,
                AmendedDate = i4807.AmendedDate,
                AmendedReason = i4807.AmendmentReason,
                Deleted = i4807.DocumentType == Data.Entities.Informatives.DocumentType.Deleted,
                ConfirmationNumber = i4807.EFileConfirmationNumber,
                WithholdingAgentEin = company.EIN.ToEIN(),
                WithholdingAgentName = CompanyHelper.GetPayerName(company, (company.AnnualInformation.InformativeReturns)),
                WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address,
                CompanyPhone = company.Phone.PhoneFormat(),
                CompanyEmail = company.Email,
                IndicatePurpose = indicatePurpose,
                RetirementPlansAndAnnuitiesTypeId = i4807.Contractor.RetirementPlansAndAnnuitiesTypeId,
                PayeeSSN = i4807.Contractor.ContractorTypeId == ContractorType.Individual ? i4807.Contractor.SSN.ToSSN() : i4807.Contractor.SSN.ToEIN(),
                PayeeName = i4807.Contractor.ContractorTypeId == (ContractorType.Individual) ? $"{i4807.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4807.Contractor.MiddleName) ? string.Empty : i4807.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4807.Contractor.MiddleName) ? string.Empty : ". ")}{i4807.Contractor.LastName} {i4807.Contractor.SecondLastName}" : i4807.Contractor.CompanyName,
                PayeeAddress = i4807.Contractor.PostalAddress,
                PayeeBankAccountNo = i4807.Contractor.BankAccountNo,
                IRANumber = i4807.Data.IRANumber,
                TotalBalanceBeginningYear = i4807.Data.Amount?.TotalBalanceBeginningYear.ToString(MoneyFormat) ?? string.Empty,
                ContributionsTaxableYear = i4807.Data.Amount?.ContributionsTaxableYear.ToString(MoneyFormat) ?? string.Empty,
                RolloverContributions = i4807.Data.Amount?.RolloverContributions.ToString(MoneyFormat) ?? string.Empty,
                RolloverWithdrawals = i4807.Data.Amount?.RolloverWithdrawals.ToString(MoneyFormat) ?? string.Empty,
                RefundExcessContributions = i4807.Data.Amount?.RefundExcessContributions.ToString(MoneyFormat) ?? string.Empty,
                PenaltyWithheld = i4807.Data.Amount?.PenaltyWithheld.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldFromInterest = i4807.Data.Amount?.TaxWithheldFromInterest.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldIncomeFromSourcesWithinPuertoRico = i4807.Data.Amount?.TaxWithheldIncomeFromSourcesWithinPuertoRico.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldIncomeFromGovernmentPensioners = i4807.Data.Amount?.TaxWithheldIncomeFromGovernmentPensioners.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldSourceNonResidents = i4807.Data.Amount?.TaxWithheldSourceNonResidents.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldEconomicEmergency = i4807.Data.Amount?.TaxWithheldEconomicEmergency.ToString(MoneyFormat) ?? string.Empty,
                GovernmentPensionersContributions = i4807.Data.Distributions?.GovernmentPensioners.Contributions.ToString(MoneyFormat) ?? string.Empty,
                GovernmentPensionersElegibleInterest = i4807.Data.Distributions?.GovernmentPensioners.ElegibleInterest.ToString(MoneyFormat) ?? string.Empty,
                GovernmentPensionersOtherIncome = i4807.Data.Distributions?.GovernmentPensioners.OtherIncome.ToString(MoneyFormat) ?? string.Empty,
                GovernmentPensionersSubtotal = i4807.Data.Distributions?.GovernmentPensioners.Subtotal.ToString(MoneyFormat) ?? string.Empty,
                Contributions = i4807.Data.Distributions?.Contributions.ToString(MoneyFormat) ?? string.Empty,
                VoluntaryContributions = i4807.Data.Distributions?.VoluntaryContributions.ToString(MoneyFormat) ?? string.Empty,
                ExemptInterest = i4807.Data.Distributions?.ExemptInterest.ToString(MoneyFormat) ?? string.Empty,
                InterestFinancialInstitution = i4807.Data.Distributions?.InterestFinancialInstitution.ToString(MoneyFormat) ?? string.Empty,
                IncomeWithinPR = i4807.Data.Distributions?.IncomeWithinPR.ToString(MoneyFormat) ?? string.Empty,
                OtherIncome = i4807.Data.Distributions?.OtherIncome.ToString(MoneyFormat) ?? string.Empty,
                Prepaid10PctSection1081_06 = i4807.Data.Distributions?.Prepaid10PctSection1081_06.ToString(MoneyFormat) ?? string.Empty,
                Prepaid5PctSection1081_06 = i4807.Data.Distributions?.Prepaid5PctSection1081_06.ToString(MoneyFormat) ?? string.Empty,
                Prepaid8PctSection1023_23 = i4807.Data.Distributions?.Prepaid8PctSection1023_23.ToString(MoneyFormat) ?? string.Empty,
                EconomicEmergencyTaxableAmount = i4807.Data.Distributions?.EconomicEmergency.TaxableAmount.ToString(MoneyFormat) ?? string.Empty,
                EconomicEmergencyExemptAmount = i4807.Data.Distributions?.EconomicEmergency.ExemptAmount.ToString(MoneyFormat) ?? string.Empty,
                EconomicEmergencyExemptInterest = i4807.Data.Distributions?.EconomicEmergency.ExemptInterest.ToString(MoneyFormat) ?? string.Empty,
                EconomicEmergencySubtotal = i4807.Data.Distributions?.EconomicEmergency.Subtotal.ToString(MoneyFormat) ?? string.Empty,
                Total = i4807.Data.Distributions != null ? distribution.Total.ToString(MoneyFormat) : string.Empty,
                ControlNumber = i4807.SerialNumber.ToString("000000000"),
                ControlNumberOriginal = i4807.OriginalSerialNumber.ToString("000000000"),
                PayeeEmail = i4807.Contractor.Email
            };

            return map;
        }


        /// <summary>
        /// Unlike Map7ToPdf, this method reads Data.Amount without null-conditional access, so Data
        /// and Amount must both be non-null. It computes no totals and leaves the entity unchanged.
        /// Company, borrower, serial-number and amendment fields follow the same formatting as the
        /// 480.7 mapping.
        /// </summary>
        public static I480_7APdf Map7AToPdf(Data.Entities.Informatives.Informative4807A data, Company company, bool printWatermark)
        {
            // The joint borrower's SSN uses a null-conditional call, so a missing value leaves it
            // null rather than an empty string. The joint name puts the middle name in as written,
            // with no uppercasing and no trailing period, and drops it when blank. Each paid or
            // financed pair of booleans is true only when its enum field equals that exact member,
            // so at most one box of a pair is marked.
            var map = new I480_7APdf
            {
                PrintWatermark = printWatermark,
                Amended = data.Amended,
                AmendedDate = data.AmendedDate,
                AmendedReason = data.AmendmentReason,
                Deleted = data.DocumentType == Data.Entities.Informatives.DocumentType.Deleted,
                ConfirmationNumber = data.EFileConfirmationNumber,
                EmployerEin = company.EIN.ToEIN(),
                Name = CompanyHelper.GetPayerName(company, (company.AnnualInformation.InformativeReturns)),
                Phone = company.Phone.PhoneFormat(),
                Email = company.Email,
                Address = company.AnnualInformation.InformativeReturns.Address,
                BorrowerSSN = data.Contractor.ContractorTypeId == ContractorType.Individual ? data.Contractor.SSN.ToSSN() : data.Contractor.SSN.ToEIN(),
                BorrowerName = data.Contractor.ContractorTypeId == ContractorType.Individual ? $"{data.Contractor.FirstName} {(string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : data.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : ". ")}{data.Contractor.LastName} {data.Contractor.SecondLastName}" : data.Contractor.CompanyName,
                BorrowerAddress = data.Contractor.PostalAddress,
                JointBorrowerSSN = data.Data.JointBorrowerSSN?.ToSSN(),
                JointBorrowerName = string.IsNullOrWhiteSpace(data.Data.JointBorrowerMiddleName) ? $"{data.Data.JointBorrowerFirstName} {data.Data.JointBorrowerLastName} {data.Data.JointBorrowerSecondLastName}" : $"{data.Data.JointBorrowerFirstName} {data.Data.JointBorrowerMiddleName} {data.Data.JointBorrowerLastName} {data.Data.JointBorrowerSecondLastName}",
                InterestPaid = data.Data.Amount.InterestPaidByBorrower.ToString(MoneyFormat),
                LoanOriginationFees = data.Data.Amount.LoanOriginationFeesPaid.ToString(MoneyFormat),
                LoanFeesPaid = data.Data.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid,
                LoanFeesFinanced = data.Data.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed,
                LoanDiscounts = data.Data.Amount.LoanDiscountFeesPaid.ToString(MoneyFormat),
                LoanDiscountsPaid = data.Data.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid,
                LoanDiscountsFinanced = data.Data.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed,
                RefundOfInterest = data.Data.Amount.RefundInterest.ToString(MoneyFormat),
                PropertyTaxes = data.Data.Amount.PropertyTaxes.ToString(MoneyFormat),
                PrincipalBalance = data.Data.Amount.PrincipalBalance.ToString(MoneyFormat),
                LoanPropertyAddress = data.Data.Address,
                LoanAccontNumber = data.Data.LoanAccountNumber,
                LoanTerm = data.Data.LoanTerm,
                ControlNumber = data.SerialNumber.ToString("000000000"),
                ControlNumberOriginal = data.OriginalSerialNumber.ToString("000000000"),
                BorrowerEmail = data.Contractor.Email
            };

            return map;
        }
    }
}
