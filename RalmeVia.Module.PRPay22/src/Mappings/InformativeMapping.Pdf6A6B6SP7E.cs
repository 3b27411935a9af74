/*
 * Turns stored informative-return records and their contractor into flat PDF models whose fields
 * are mostly preformatted strings: one address block plus one model each for the 480.6A, 480.6SP,
 * 480.6B and 480.7E forms. The four form mappers follow the same path. They copy the amendment and
 * deletion header, then the withholding agent block taken from the company and its
 * informative-returns settings, then the payee block taken from the contractor, then the amounts
 * rendered with the shared MoneyFormat, and last the nine-digit control numbers. Every method
 * builds a new object, keeps no state between calls and can be called in any order.
 */
using System;
using System.Net.Mime;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class InformativeMapping
    {
        /// <summary>
        /// Builds the mailing block for a contractor. The result carries the e-file confirmation
        /// number and the watermark flag unchanged. The name is built here differently from the
        /// forms' PayeeName: no middle name is uppercased and no period is added.
        /// </summary>
        public static AddressPdf MapInformativeToAddressPdf(Contractor contractor, bool forceWatermark,
            string eFileConfirmationNumber)
        {
            var address = new AddressPdf();
            // Individuals get a name joined from its parts, and every other contractor type uses
            // CompanyName as it is.
            if (contractor.ContractorTypeId == ContractorType.Individual)
            {
                address.FullName = contractor.FirstName;
                // Blank or whitespace-only middle and second last names are skipped so no double
                // spaces appear. For example, "Ana", no middle name, "Rivera" and "Cruz" give "Ana
                // Rivera Cruz".
                address.FullName += string.IsNullOrWhiteSpace(contractor.MiddleName) ? "" : " " + contractor.MiddleName;
                address.FullName += " " + contractor.LastName;
                address.FullName += string.IsNullOrWhiteSpace(contractor.SecondLastName) ? "" : " " + contractor.SecondLastName;
            }
            else
                address.FullName = contractor.CompanyName;

            address.EFileConfirmationNumber = eFileConfirmationNumber;
            address.ForceWatermark = forceWatermark;
            // PostalAddress is dereferenced with no null check, so the contractor must have one or
            // this throws.
            address.Address1 = contractor.PostalAddress.Street;
            address.Address2 = contractor.PostalAddress.Urbanization;
            // Joins city, state and the zip as formatted by ToZipCode in the pattern "City, ST
            // zip", with a comma after the city and a single space before the zip.
            address.CityStateZip = $"{contractor.PostalAddress.City}, {contractor.PostalAddress.State} {contractor.PostalAddress.Zip.ToZipCode()}";

            return address;
        }

        /// <summary>
        /// Maps a 480.6A record, which has amounts paid only and no withheld amounts or waiver
        /// number.
        /// </summary>
        public static I480_6APdf Map6AToPdf(Informative4806A i4806A, Company company, bool printWatermark)
        {
            var pdf = new I480_6APdf();

            pdf.PrintWatermark = printWatermark;
            pdf.Amended = i4806A.Amended;
            pdf.AmendedDate = i4806A.AmendedDate;
            pdf.AmendedReason = i4806A.AmendmentReason;
            // Deleted is derived from DocumentType, not copied from a flag, so a deleted document
            // is flagged even if nothing else marks it.
            pdf.Deleted = i4806A.DocumentType == DocumentType.Deleted;
            pdf.ConfirmationNumber = i4806A.EFileConfirmationNumber;

            pdf.WithholdingAgentEin = company.EIN.ToEIN();
            // The payer name comes from CompanyHelper, and the address comes from the company's
            // informative-returns settings, not from the company itself. AnnualInformation and
            // InformativeReturns must both be non-null.
            pdf.WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns);
            pdf.WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address;
            pdf.CompanyPhone = company.Phone.PhoneFormat();
            pdf.CompanyEmail = company.Email;
            // The same SSN field holds either identifier: it is formatted as an SSN for
            // individuals and as an EIN for every other contractor type.
            pdf.PayeeSSN = i4806A.Contractor.ContractorTypeId == ContractorType.Individual
                ? i4806A.Contractor.SSN.ToSSN()
                : i4806A.Contractor.SSN.ToEIN();
            // Individuals render as "First MIDDLE. Last SecondLast", with the whole middle name
            // uppercased and followed by a period. For example, "Ana", "luz", "Rivera", "Cruz"
            // gives "Ana LUZ. Rivera Cruz", and with no middle name it gives "Ana Rivera Cruz". An
            // empty second last name leaves a trailing space.
            pdf.PayeeName = i4806A.Contractor.ContractorTypeId == ContractorType.Individual ? $"{i4806A.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4806A.Contractor.MiddleName) ? string.Empty : i4806A.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4806A.Contractor.MiddleName) ? string.Empty : ". ")}{i4806A.Contractor.LastName} {i4806A.Contractor.SecondLastName}" : i4806A.Contractor.CompanyName;
            pdf.PayeeAddress = i4806A.Contractor.PostalAddress;
            pdf.PayeeBankAccountNo = i4806A.Contractor.BankAccountNo;

            // AmountPaid is read without a null check here, so a 480.6A record must have it.
            // Map6BToPdf and Map7EToPdf instead print blanks when it is missing.
            pdf.Rents = i4806A.Data.AmountPaid.Rents.ToString(MoneyFormat);
            pdf.InterestSection04 = i4806A.Data.AmountPaid.InterestSection04.ToString(MoneyFormat);
            pdf.InterestSection05B = i4806A.Data.AmountPaid.InterestSection05B.ToString(MoneyFormat);
            pdf.OtherInterests = i4806A.Data.AmountPaid.OtherInterests.ToString(MoneyFormat);
            // The PDF's Dividends field is filled from DividendsNoWithholding.
            pdf.Dividends = i4806A.Data.AmountPaid.DividendsNoWithholding.ToString(MoneyFormat);
            pdf.CapitalGainDistributions = i4806A.Data.AmountPaid.CapitalGainDistributions.ToString(MoneyFormat);
            pdf.DebtDischarge = i4806A.Data.AmountPaid.DebtDischarge.ToString(MoneyFormat);
            pdf.Royalties = i4806A.Data.AmountPaid.Royalties.ToString(MoneyFormat);
            pdf.PaymentsVirtualTechnologyToolsOtherSubscriptions = i4806A.Data.AmountPaid.PaymentsVirtualTechnologyToolsOtherSubscriptions.ToString(MoneyFormat);
            pdf.ProfessionalAssociationsFees = i4806A.Data.AmountPaid.ProfessionalAssociationsFees.ToString(MoneyFormat);
            pdf.HomeownersAssociationsFeesPaid = i4806A.Data.AmountPaid.HomeownersAssociationsFeesPaid.ToString(MoneyFormat);
            pdf.OtherPayments = i4806A.Data.AmountPaid.OtherPayments.ToString(MoneyFormat);
            pdf.GrossProceeds = i4806A.Data.AmountPaid.GrossProceeds.ToString(MoneyFormat);

            // The custom format pads to at least nine digits, so 1234 prints as "000001234". A
            // number longer than nine digits prints in full and is not cut.
            pdf.ControlNumber = i4806A.SerialNumber.ToString("000000000");
            // The original serial number gets the same padding, so a zero value prints as
            // "000000000".
            pdf.ControlNumberOriginal = i4806A.OriginalSerialNumber.ToString("000000000");
            pdf.PayeeEmail = i4806A.Contractor.Email;
            return pdf;
        }

        /// <summary>
        /// Maps a 480.6SP record. It uses the same header, payer and payee steps as Map6AToPdf,
        /// adds the waiver number and exemption code, and has both paid and withheld amounts.
        /// </summary>
        public static I480_6SPPdf Map6SPToPdf(Informative4806SP i4806SP, Company company, bool printWatermark)
        {
            var pdf = new I480_6SPPdf();

            pdf.PrintWatermark = printWatermark;
            pdf.Amended = i4806SP.Amended;
            pdf.AmendedDate = i4806SP.AmendedDate;
            pdf.AmendedReason = i4806SP.AmendmentReason;
            pdf.Deleted = i4806SP.DocumentType == DocumentType.Deleted;
            pdf.ConfirmationNumber = i4806SP.EFileConfirmationNumber;
            pdf.WithholdingAgentEin = company.EIN.ToEIN();
            pdf.WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns);
            pdf.WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address;
            pdf.CompanyPhone = company.Phone.PhoneFormat();
            pdf.CompanyEmail = company.Email;
            pdf.PayeeSSN = i4806SP.Contractor.ContractorTypeId == ContractorType.Individual
                ? i4806SP.Contractor.SSN.ToSSN()
                : i4806SP.Contractor.SSN.ToEIN();
            pdf.PayeeName = i4806SP.Contractor.ContractorTypeId == ContractorType.Individual ? $"{i4806SP.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4806SP.Contractor.MiddleName) ? string.Empty : i4806SP.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4806SP.Contractor.MiddleName) ? string.Empty : ". ")}{i4806SP.Contractor.LastName} {i4806SP.Contractor.SecondLastName}" : i4806SP.Contractor.CompanyName;
            pdf.PayeeAddress = i4806SP.Contractor.PostalAddress;
            pdf.PayeeBankAccountNo = i4806SP.Contractor.BankAccountNo;
            // WaiverNumber is read from the contractor, not from the return, so every return for
            // that contractor shows the same value.
            pdf.WaiverNumber = i4806SP.Contractor.WaiverNumber;

            // These five values are copied unformatted, unlike the money amounts below.
            pdf.HealthServices = i4806SP.Data.HealthServices;
            pdf.PhysiciansAct142017 = i4806SP.Data.PhysiciansAct142017;
            pdf.SwornStatementProvider = i4806SP.Data.SwornStatementProvider;
            pdf.OutsourcedServices = i4806SP.Data.OutsourcedServices;
            pdf.HealthProfessionalsLett201 = i4806SP.Data.HealthProfessionalsLett201;
            // The PDF names for the paid amounts differ from their sources. For example,
            // PaymentsServicesIndividualsAmountPaidNotWithholding is filled from
            // PaymentsServicesIndividualsNotWithholding, so match them by source when adding a
            // field.
            pdf.PaymentsServicesIndividualsAmountPaidNotWithholding = i4806SP.Data.AmountPaid.PaymentsServicesIndividualsNotWithholding.ToString(MoneyFormat);
            pdf.PaymentsServicesCorporationsAmountPaidPartnerships = i4806SP.Data.AmountPaid.PaymentsServicesCorporationsPartnerships.ToString(MoneyFormat);
            pdf.PaymentsServicesIndividualsAmountPaidWithholding = i4806SP.Data.AmountPaid.PaymentsServicesIndividualsWithholding.ToString(MoneyFormat);
            pdf.PaymentsServicesCorporationsAmountPaidPartnershipsWithholding = i4806SP.Data.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding.ToString(MoneyFormat);
            pdf.ReimbursedExpenses = i4806SP.Data.AmountPaid.ReimbursedExpenses.ToString(MoneyFormat);
            pdf.ResponsibilityPaymentHealthProviders = i4806SP.Data.AmountPaid
                .ResponsibilityPaymentHealthProviders.ToString(MoneyFormat);
            // Withheld amounts come from a separate AmountWithheld object, which is also read
            // without a null check and must be present.
            pdf.PaymentsServicesIndividualsWithholding = i4806SP.Data.AmountWithheld.PaymentsServicesIndividualsWithholding.ToString(MoneyFormat);
            pdf.PaymentsServicesCorporationsPartnershipsWithholding = i4806SP.Data.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding.ToString(MoneyFormat);
            pdf.SpecialContributionProfessionalAdvisoryAct482013 = i4806SP.Data.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013.ToString(MoneyFormat);
            // The exemption code is taken from the contractor, not the return data.
            pdf.ExemptionCode = i4806SP.Contractor.ExemptCode;

            pdf.ControlNumber = i4806SP.SerialNumber.ToString("000000000");
            pdf.ControlNumberOriginal = i4806SP.OriginalSerialNumber.ToString("000000000");
            pdf.PayeeEmail = i4806SP.Contractor.Email;
            return pdf;
        }

        /// <summary>
        /// Maps a 480.6B record, where most paid amounts are followed by their withheld
        /// counterpart.
        /// </summary>
        public static I480_6BPdf Map6BToPdf(Informative4806B i4806B, Company company, bool printWatermark)
        {
            var pdf = new I480_6BPdf();

            pdf.PrintWatermark = printWatermark;
            pdf.Amended = i4806B.Amended;
            pdf.AmendedDate = i4806B.AmendedDate;
            pdf.AmendedReason = i4806B.AmendmentReason;
            pdf.Deleted = i4806B.DocumentType == DocumentType.Deleted;
            pdf.ConfirmationNumber = i4806B.EFileConfirmationNumber;
            pdf.WithholdingAgentEin = company.EIN.ToEIN();
            pdf.WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns);
            pdf.WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address;
            pdf.CompanyPhone = company.Phone.PhoneFormat();
            pdf.CompanyEmail = company.Email;
            pdf.PayeeSSN = i4806B.Contractor.ContractorTypeId == ContractorType.Individual
                ? i4806B.Contractor.SSN.ToSSN()
                : i4806B.Contractor.SSN.ToEIN();
            pdf.PayeeName = i4806B.Contractor.ContractorTypeId == ContractorType.Individual ? $"{i4806B.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4806B.Contractor.MiddleName) ? string.Empty : i4806B.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4806B.Contractor.MiddleName) ? string.Empty : ". ")}{i4806B.Contractor.LastName} {i4806B.Contractor.SecondLastName}" : i4806B.Contractor.CompanyName;
            pdf.PayeeAddress = i4806B.Contractor.PostalAddress;
            pdf.PayeeBankAccountNo = i4806B.Contractor.BankAccountNo;
            pdf.WaiverNumber = i4806B.Contractor.WaiverNumber;
            // DividendsPercent uses a plain ToString, so it follows the current culture and does
            // not use MoneyFormat.
            pdf.DividendsPercent = i4806B.Data.DividendsPercent.ToString();
            pdf.CapitalAsset = i4806B.Data.CapitalAsset;

            // The null-conditional covers the whole chain. When AmountPaid is null, the expression
            // yields null, the ?? turns it into an empty string, and the field prints blank
            // instead of zero or throwing.
            pdf.PaymentsJudicial = i4806B.Data.AmountPaid?.PaymentsJudicial.ToString(MoneyFormat) ?? string.Empty;

            // The withheld side is checked on its own, so a record with paid amounts and no
            // AmountWithheld still maps, with blank withheld fields.
            pdf.WithheldPaymentsJudicial = i4806B.Data.AmountWithheld?.PaymentsJudicial.ToString(MoneyFormat) ?? string.Empty;

            pdf.DividendsWithhold15 = i4806B.Data.AmountPaid?.DividendsWithhold15.ToString(MoneyFormat) ?? string.Empty;

            pdf.WithheldDividendsWithhold15 = i4806B.Data.AmountWithheld?.DividendsWithhold15.ToString(MoneyFormat) ?? string.Empty;

            pdf.DividendsSubjectPreferentialRateSpecialAct = i4806B.Data.AmountPaid?.DividendsSubjectPreferentialRateSpecialAct.ToString(MoneyFormat) ?? string.Empty;

            pdf.WithheldDividendsSubjectPreferentialRateSpecialAct = i4806B.Data.AmountWithheld?.DividendsSubjectPreferentialRateSpecialAct.ToString(MoneyFormat) ?? string.Empty;

            pdf.CompensationPaidSport = i4806B.Data.AmountPaid?.CompensationPaidSport.ToString(MoneyFormat) ?? string.Empty;

            pdf.WithheldCompensationPaidSport = i4806B.Data.AmountWithheld?.CompensationPaidSport.ToString(MoneyFormat) ?? string.Empty;

            pdf.InterestSection04 = i4806B.Data.AmountPaid?.InterestSection04.ToString(MoneyFormat) ?? string.Empty;

            pdf.WithheldInterestSection04 = i4806B.Data.AmountWithheld?.InterestSection04.ToString(MoneyFormat) ?? string.Empty;

            pdf.InterestSection05B = i4806B.Data.AmountPaid?.InterestSection05B.ToString(MoneyFormat) ?? string.Empty;

            pdf.WithheldInterestSection05B = i4806B.Data.AmountWithheld?.InterestSection05B.ToString(MoneyFormat) ?? string.Empty;

            pdf.DividendsIndustrial = i4806B.Data.AmountPaid?.DividendsIndustrial.ToString(MoneyFormat) ?? string.Empty;

            pdf.WithheldDividendsIndustrial = i4806B.Data.AmountWithheld?.DividendsIndustrial.ToString(MoneyFormat) ?? string.Empty;

            pdf.DividendsAct142017 = i4806B.Data.AmountPaid?.DividendsAct142017.ToString(MoneyFormat) ?? string.Empty;

            pdf.WithheldDividendsAct142017 = i4806B.Data.AmountWithheld?.DividendsAct142017.ToString(MoneyFormat) ?? string.Empty;

            pdf.OtherPayments = i4806B.Data.AmountPaid?.OtherPayments.ToString(MoneyFormat) ?? string.Empty;

            pdf.WithheldOtherPayments = i4806B.Data.AmountWithheld?.OtherPayments.ToString(MoneyFormat) ?? string.Empty;

            // The control numbers are padded to nine digits as in Map6AToPdf.
            pdf.ControlNumber = i4806B.SerialNumber.ToString("000000000");
            pdf.ControlNumberOriginal = i4806B.OriginalSerialNumber.ToString("000000000");
            pdf.PayeeEmail = i4806B.Contractor.Email;
            return pdf;
        }

        /// <summary>
        /// Maps a 480.7E record. It has six numbered amount lines and no waiver number.
        /// </summary>
        public static I480_7EPdf Map7EToPdf(Informative4807E i4807E, Company company, bool printWatermark)
        {
            var pdf = new I480_7EPdf();

            pdf.PrintWatermark = printWatermark;
            pdf.Amended = i4807E.Amended;
            pdf.AmendedDate = i4807E.AmendedDate;
            pdf.AmendedReason = i4807E.AmendmentReason;
            pdf.Deleted = i4807E.DocumentType == DocumentType.Deleted;
            pdf.ConfirmationNumber = i4807E.EFileConfirmationNumber;
            pdf.WithholdingAgentEin = company.EIN.ToEIN();
            pdf.WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns);
            pdf.WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address;
            pdf.CompanyPhone = company.Phone.PhoneFormat();
            pdf.CompanyEmail = company.Email;
            // Here the contractor's bank account goes into BankAccountNo, not PayeeBankAccountNo
            // as in the other mappers.
            pdf.BankAccountNo = i4807E.Contractor.BankAccountNo;
            pdf.PayeeSSN = i4807E.Contractor.ContractorTypeId == ContractorType.Individual
                ? i4807E.Contractor.SSN.ToSSN()
                : i4807E.Contractor.SSN.ToEIN();
            pdf.PayeeName = i4807E.Contractor.ContractorTypeId == ContractorType.Individual ? $"{i4807E.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4807E.Contractor.MiddleName) ? string.Empty : i4807E.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4807E.Contractor.MiddleName) ? string.Empty : ". ")}{i4807E.Contractor.LastName} {i4807E.Contractor.SecondLastName}" : i4807E.Contractor.CompanyName;
            pdf.PayeeAddress = i4807E.Contractor.PostalAddress;

            // All six lines come from AmountPaid only. When it is null, each line is an empty
            // string.
            pdf.Line1 = i4807E.Data.AmountPaid?.Line1.ToString(MoneyFormat) ?? string.Empty;

            pdf.Line2 = i4807E.Data.AmountPaid?.Line2.ToString(MoneyFormat) ?? string.Empty;

            pdf.Line3 = i4807E.Data.AmountPaid?.Line3.ToString(MoneyFormat) ?? string.Empty;

            pdf.Line4 = i4807E.Data.AmountPaid?.Line4.ToString(MoneyFormat) ?? string.Empty;

            pdf.Line5 = i4807E.Data.AmountPaid?.Line5.ToString(MoneyFormat) ?? string.Empty;

            pdf.Line6 = i4807E.Data.AmountPaid?.Line6.ToString(MoneyFormat) ?? string.Empty;

            // Pads to nine digits like the other forms, and a zero original serial prints as nine
            // zeros.
            pdf.ControlNumber = i4807E.SerialNumber.ToString("000000000");
            pdf.ControlNumberOriginal = i4807E.OriginalSerialNumber.ToString("000000000");
            // The payee email is copied as is, and a null stays null.
            pdf.PayeeEmail = i4807E.Contractor.Email;
            return pdf;
        }
    }
}
