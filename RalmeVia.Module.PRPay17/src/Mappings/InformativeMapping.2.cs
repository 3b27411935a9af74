/*
 * Builds flat print models for PDF output from contractor, company and informative-return
 * entities: an address block for a contractor, and field models for the 480.6A and 480.6B forms.
 * Each method creates a new model and copies the watermark, amendment, deletion and confirmation
 * values into it. The form mappings also take withholding-agent details from the company's annual
 * informative-return settings, choose the payee identifier and name format by contractor type, and
 * turn amounts into strings with the class's MoneyFormat. The methods share no state and can be
 * called in any order. No input is checked for null, so a null contractor, postal address, company
 * or nested annual information fails on member access.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.Mappings
{
    #region A & B Mappings

    public static partial class InformativeMapping
    {
        /// <summary>
        /// Builds the mailing block for one contractor, along with the watermark flag and e-file
        /// confirmation number that the PDF should carry.
        /// </summary>
        public static AddressPdf MapInformativeToAddressPdf(Contractor contractor, bool forceWatermark, string eFileConfirmationNumber)
        {
            var model = new AddressPdf();
            // Individuals get first, optional middle and last name joined by spaces, so "Ana" +
            // blank middle + "Rivera" gives "Ana Rivera", and middle "Luz" gives "Ana Luz Rivera".
            // SecondLastName is not used here, unlike the form mappings. Any other contractor type
            // uses CompanyName as it is.
            var fullName = contractor.ContractorTypeId == ContractorType.Individual
                               ? contractor.FirstName +
                                 (string.IsNullOrWhiteSpace(contractor.MiddleName) ? "" : " " + contractor.MiddleName) + " " + contractor.LastName
                               : contractor.CompanyName;

            model.EFileConfirmationNumber = eFileConfirmationNumber;
            model.ForceWatermark = forceWatermark;
            model.Address1 = contractor.PostalAddress.Street;
            model.Address2 = contractor.PostalAddress.Urbanization;
            // Produces "City, State zip", with the zip passed through the ToZipCode extension. The
            // separators come only from this format string.
            model.CityStateZip = string.Format("{0}, {1} {2}", contractor.PostalAddress.City, contractor.PostalAddress.State, contractor.PostalAddress.Zip.ToZipCode());
            model.FullName = fullName;
            return model;
        }

        /// <summary>
        /// Maps an Informative 480.6A to a PDF model
        /// </summary>
        /// <param name="i4806A">The I480.6A</param>
        /// <param name="company">Company to get information from</param>
        /// <param name="printWatermark">Indicate if print copy text</param>
        /// <returns>The I480.6A Print Mapping Model</returns>
        public static I480_6APdf Map6AToPdf(Informative4806A i4806A, Company company, bool printWatermark)
        {
            var model = new I480_6APdf();
            model.PrintWatermark = printWatermark;
            model.Amended = i4806A.Amended;
            model.AmendedDate = i4806A.AmendedDate;
            model.AmendedReason = i4806A.AmendmentReason;
            // Deleted is true only when DocumentType is Deleted. Every other document type prints
            // as not deleted.
            model.Deleted = i4806A.DocumentType == DocumentType.Deleted;
            model.ConfirmationNumber = i4806A.EFileConfirmationNumber;

            // The agent's EIN comes from the company record, but the name and address come from
            // AnnualInformation.InformativeReturns. Changing those settings changes what prints
            // without touching the company itself.
            model.WithholdingAgentEin = company.EIN.ToEIN();
            model.WithholdingAgentName = company.AnnualInformation.InformativeReturns.CompanyName;
            model.WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address;

            // Both branches read the same SSN field. Individuals get it formatted by ToSSN, and
            // every other contractor type gets it formatted by ToEIN.
            model.PayeeSSN = i4806A.Contractor.ContractorTypeId == ContractorType.Individual ? i4806A.Contractor.SSN.ToSSN() : i4806A.Contractor.SSN.ToEIN();
            // For individuals the format "{0} {1}{2}{3} {4}" puts an upper-cased middle name
            // followed by ". " between first and last name. First "Ana", middle "luz", last
            // "Rivera", second "Soto" gives "Ana LUZ. Rivera Soto". A blank middle name gives "Ana
            // Rivera Soto". A blank second last name leaves a trailing space, as in "Ana Rivera ".
            model.PayeeName = i4806A.Contractor.ContractorTypeId == ContractorType.Individual ? string.Format("{0} {1}{2}{3} {4}",
                                                                                          i4806A.Contractor.FirstName,
                                                                                                                  string.IsNullOrWhiteSpace(i4806A.Contractor.MiddleName) ? string.Empty : i4806A.Contractor.MiddleName.ToUpperInvariant(),
                                                                                                                                           string.IsNullOrWhiteSpace(i4806A.Contractor.MiddleName) ? string.Empty : ". ",
                                                                                                                  i4806A.Contractor.LastName, 
                                                                                                                  i4806A.Contractor.SecondLastName) 
                                : i4806A.Contractor.CompanyName;
            // The address object is assigned directly rather than formatted, so the PDF model
            // decides how its parts are laid out.
            model.PayeeAddress = i4806A.Contractor.PostalAddress;
            model.PayeeBankAccountNo = i4806A.Contractor.BankAccountNo;

            // These amounts are read straight from the 480.6A entity and formatted with
            // MoneyFormat. Unlike the 480.6B amounts, there is no null fallback to an empty
            // string.
            model.PmtsSvrsRendByIndividuals = i4806A.PmtsSvrsRendByIndividuals.ToString(MoneyFormat);
            model.PmtsSvrsRendByCorporationsAndPartnerships = i4806A.PmtsSvrsRendByCorporationsAndPartnerships.ToString(MoneyFormat);
            model.CommissionsAndFees = i4806A.CommissionsAndFees.ToString(MoneyFormat);
            model.Rents = i4806A.Rents.ToString(MoneyFormat);
            model.InterestSection04 = i4806A.InterestSection04.ToString(MoneyFormat);
            model.InterestSection05B = i4806A.InterestSection05B.ToString(MoneyFormat);
            model.Dividends = i4806A.Dividends.ToString(MoneyFormat);
            model.CapitalGainDistributions = i4806A.CapitalGainDistributions.ToString(MoneyFormat);
            model.DebtDischarge = i4806A.DebtDischarge.ToString(MoneyFormat);
            model.OtherPayments = i4806A.OtherPayments.ToString(MoneyFormat);
            model.GrossProceeds = i4806A.GrossProceeds.ToString(MoneyFormat);
            // The format "000000000" pads to nine digits, so 1234 becomes "000001234". A value
            // longer than nine digits prints in full without truncation. The original serial
            // number is padded the same way.
            model.ControlNumber = i4806A.SerialNumber.ToString("000000000");
            model.ControlNumberOriginal = i4806A.OriginalSerialNumber.ToString("000000000");
            model.PayeeEmail = i4806A.Contractor.Email;
            // ExemptCode is mapped only for 480.6A. The 480.6B mapping below has no equivalent
            // field.
            model.ExemptCode = i4806A.Contractor.ExemptCode;

            return model;
        }

        /// <summary>
        /// Maps an Informative 480.6B to a PDF model
        /// </summary>
        /// <param name="i4806B">The I480.6B</param>
        /// <param name="company">Company to get information from</param>
        /// <param name="printWatermark">Indicate if print copy text</param>
        /// <returns>The I480.6B Print Mapping Model</returns>
        public static I480_6BPdf Map6BToPdf(Informative4806B i4806B, Company company, bool printWatermark)
        {
            // Follows the same steps as Map6AToPdf for flags, withholding agent and payee
            // identity. It adds a waiver number, dividend percent and expense values, and reads
            // its amounts from two nested groups, paid and withheld.
            var model = new I480_6BPdf();
            model.PrintWatermark = printWatermark;
            model.Amended = i4806B.Amended;
            model.AmendedDate = i4806B.AmendedDate;
            model.AmendedReason = i4806B.AmendmentReason;
            model.Deleted = i4806B.DocumentType == DocumentType.Deleted;
            model.ConfirmationNumber = i4806B.EFileConfirmationNumber;

            model.WithholdingAgentEin = company.EIN.ToEIN();
            model.WithholdingAgentName = company.AnnualInformation.InformativeReturns.CompanyName;
            model.WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address;

            model.PayeeSSN = i4806B.Contractor.ContractorTypeId == ContractorType.Individual ? i4806B.Contractor.SSN.ToSSN() : i4806B.Contractor.SSN.ToEIN();
            // Builds the name the same way as for 480.6A: first name, upper-cased middle name with
            // ". ", last name, then second last name. Non-individuals print CompanyName.
            model.PayeeName = i4806B.Contractor.ContractorTypeId == ContractorType.Individual ? string.Format("{0} {1}{2}{3} {4}",
                                                                                           i4806B.Contractor.FirstName, 
                                                                                                                   string.IsNullOrWhiteSpace(i4806B.Contractor.MiddleName) ? string.Empty :  i4806B.Contractor.MiddleName.ToUpperInvariant(), 
                                                                                                                                           string.IsNullOrWhiteSpace(i4806B.Contractor.MiddleName) ? string.Empty :  ". ", 
                                                                                                                   i4806B.Contractor.LastName, i4806B.Contractor.SecondLastName) 
                                : i4806B.Contractor.CompanyName;
            model.PayeeAddress = i4806B.Contractor.PostalAddress;
            model.PayeeBankAccountNo = i4806B.Contractor.BankAccountNo;
            model.WaiverNumber = i4806B.Contractor.WaiverNumber;

            // DividendsPercent uses plain ToString, not MoneyFormat, so it prints in the current
            // culture's default number format. The two expense values are copied without any
            // formatting.
            model.DividendsPercent = i4806B.DividendsPercent.ToString();
            model.IndividualExpenses = i4806B.IndividualExpenses;
            model.CorporationExpenses = i4806B.CorporationExpenses;

            // Amount paid
            model.PmtsSvrsRendByIndividuals = i4806B.AmountPaid?.PmtsSvrsRendByIndividuals.ToString(MoneyFormat) ?? string.Empty;
            // When AmountPaid is null, the ?. yields null and ?? turns it into an empty string.
            // Every paid field then prints blank rather than as a zero amount.
            model.PmtsSvrsRendByCorporationsAndPartnerships = i4806B.AmountPaid?.PmtsSvrsRendByCorporationsAndPartnerships.ToString(MoneyFormat) ?? string.Empty;
            model.PmtsJudicialOrExtraJudicialIndemn = i4806B.AmountPaid?.PmtsJudicialOrExtraJudicialIndemn.ToString(MoneyFormat) ?? string.Empty;
            model.Dividends5 = i4806B.AmountPaid?.Dividends5.ToString(MoneyFormat) ?? string.Empty;
            model.Dividends15 = i4806B.AmountPaid?.Dividends15.ToString(MoneyFormat) ?? string.Empty;
            model.CompensationPaidByIntlAsscFedSportTeam = i4806B.AmountPaid?.CompensationPaidByIntlAsscFedSportTeam.ToString(MoneyFormat) ?? string.Empty;
            model.InterestUnderSection1023_04 = i4806B.AmountPaid?.InterestUnderSection1023_04.ToString(MoneyFormat) ?? string.Empty;
            model.InterestUnderSection1023_05b = i4806B.AmountPaid?.InterestUnderSection1023_05b.ToString(MoneyFormat) ?? string.Empty;
            model.DividendsIndustrialDevelopIncome = i4806B.AmountPaid?.DividendsIndustrialDevelopIncome.ToString(MoneyFormat) ?? string.Empty;
            model.DividendsAct142017 = i4806B.AmountPaid?.DividendsAct142017.ToString(MoneyFormat) ?? string.Empty;
            model.OtherPayments = i4806B.AmountPaid?.OtherPayments.ToString(MoneyFormat) ?? string.Empty;

            // Amount withheld
            model.WithheldPmtsSvrsRendByIndividuals = i4806B.AmountWithheld?.PmtsSvrsRendByIndividuals.ToString(MoneyFormat) ?? string.Empty;
            // The withheld block reads the same members as the paid block, but from
            // AmountWithheld. A null AmountWithheld likewise blanks all of the Withheld fields and
            // leaves the paid fields unaffected.
            model.WithheldPmtsSvrsRendByCorporationsAndPartnerships = i4806B.AmountWithheld?.PmtsSvrsRendByCorporationsAndPartnerships.ToString(MoneyFormat) ?? string.Empty;
            model.WithheldPmtsJudicialOrExtraJudicialIndemn = i4806B.AmountWithheld?.PmtsJudicialOrExtraJudicialIndemn.ToString(MoneyFormat) ?? string.Empty;
            model.WithheldDividends5 = i4806B.AmountWithheld?.Dividends5.ToString(MoneyFormat) ?? string.Empty;
            model.WithheldDividends15 = i4806B.AmountWithheld?.Dividends15.ToString(MoneyFormat) ?? string.Empty;
            model.WithheldCompensationPaidByIntlAsscFedSportTeam = i4806B.AmountWithheld?.CompensationPaidByIntlAsscFedSportTeam.ToString(MoneyFormat) ?? string.Empty;
            model.WithheldInterestUnderSection1023_04 = i4806B.AmountWithheld?.InterestUnderSection1023_04.ToString(MoneyFormat) ?? string.Empty;
            model.WithheldInterestUnderSection1023_05b = i4806B.AmountWithheld?.InterestUnderSection1023_05b.ToString(MoneyFormat) ?? string.Empty;
            model.WithheldDividendsIndustrialDevelopIncome = i4806B.AmountWithheld?.DividendsIndustrialDevelopIncome.ToString(MoneyFormat) ?? string.Empty;
            model.WithheldDividendsAct142017 = i4806B.AmountWithheld?.DividendsAct142017.ToString(MoneyFormat) ?? string.Empty;
            model.WithheldOtherPayments = i4806B.AmountWithheld?.OtherPayments.ToString(MoneyFormat) ?? string.Empty;

            // Control numbers are padded to nine digits, as in the 480.6A mapping: 42 becomes
            // "000000042".
            model.ControlNumber = i4806B.SerialNumber.ToString("000000000");
            model.ControlNumberOriginal = i4806B.OriginalSerialNumber.ToString("000000000");
            // PayeeEmail is the last field set here. Amended, AmendedDate and AmendedReason are
            // copied as they are, so the PDF model decides how a non-amended return shows them.
            model.PayeeEmail = i4806B.Contractor.Email;

            return model;
        }

        #endregion
    }
}
