/*
 * Maps stored informative-return records for forms 480.7F and 480.7G, plus the issuing company,
 * into flat PDF models whose fields are all set in a single object initializer. Both methods fill
 * the header the same way: withholding-agent details come from the company and its annual
 * informative-return settings, and payee details come from the record's contractor. Dollar lines
 * are turned into strings with MoneyFormat, and control numbers are zero-padded. The
 * PrintWatermark flag is passed through to the model unchanged.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class InformativeMapping
    {
        /// <summary>
        /// Builds the 480.7F model. Every amount line from 1 to 7 is read from Data.AmountPaid; if
        /// AmountPaid is null, all seven lines become empty strings rather than zero. The payee
        /// name and identifier depend on the contractor type. For an individual, the SSN is
        /// formatted with ToSSN and the name is assembled from its parts: a non-blank middle name
        /// is fully uppercased and followed by ". ", so "First", "m", "Last", "Second" gives "First
        /// M. Last Second". A blank middle name gives "First Last Second". For any other type,
        /// CompanyName is used and the SSN is formatted with ToEIN. The SSN and name fields from
        /// Data are also copied as they are, next to the contractor-derived payee fields.
        /// </summary>
        public static I480_7FPdf Map7FToPdf(Informative4807F i4807F, Company company, bool printWatermark)
        {
            // Deleted is true only when DocumentType equals Deleted. SerialNumber and
            // OriginalSerialNumber are padded with the "000000000" format, so 1234 becomes
            // "000001234". A number with more than nine digits prints in full and is not cut. The
            // company's address is read through AnnualInformation.InformativeReturns, so that
            // object must be present.
            return new I480_7FPdf
            {
                PrintWatermark = printWatermark,

                Amended = i4807F.Amended,
                AmendedDate = i4807F.AmendedDate,
                AmendedReason = i4807F.AmendmentReason,

                Deleted = i4807F.DocumentType == DocumentType.Deleted,
                ConfirmationNumber = i4807F.EFileConfirmationNumber,
                WithholdingAgentEin = company.EIN.ToEIN(),
                WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns),
                WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address,
                CompanyPhone = company.Phone.PhoneFormat(),
                CompanyEmail = company.Email,
                PayeeSSN = i4807F.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ? i4807F.Contractor.SSN.ToSSN() : i4807F.Contractor.SSN.ToEIN(),
                PayeeName = i4807F.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ?
                    $"{i4807F.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4807F.Contractor.MiddleName) ? string.Empty : i4807F.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4807F.Contractor.MiddleName) ? string.Empty : ". ")}{i4807F.Contractor.LastName} {i4807F.Contractor.SecondLastName}" :
                    i4807F.Contractor.CompanyName,
                PayeeAddress = i4807F.Contractor.PostalAddress,

                Line1 = i4807F.Data.AmountPaid?.Line1.ToString(MoneyFormat) ?? string.Empty,
                Line2 = i4807F.Data.AmountPaid?.Line2.ToString(MoneyFormat) ?? string.Empty,
                Line3 = i4807F.Data.AmountPaid?.Line3.ToString(MoneyFormat) ?? string.Empty,
                Line4 = i4807F.Data.AmountPaid?.Line4.ToString(MoneyFormat) ?? string.Empty,
                Line5 = i4807F.Data.AmountPaid?.Line5.ToString(MoneyFormat) ?? string.Empty,
                Line6 = i4807F.Data.AmountPaid?.Line6.ToString(MoneyFormat) ?? string.Empty,
                Line7 = i4807F.Data.AmountPaid?.Line7.ToString(MoneyFormat) ?? string.Empty,

                Line1GroupPolicy = i4807F.Data.Line1GroupPolicy,
                Line2GroupPolicy = i4807F.Data.Line2GroupPolicy,
                FinancedPayment = i4807F.Data.FinancedPayment,
                Intermediary = i4807F.Data.Intermediary,
                TypeOfClient = i4807F.Data.TypeOfClient,
                ContractorTypeId = i4807F.Data.ContractorTypeId,
                BankAccountNo = i4807F.Contractor.BankAccountNo,

                SSN = i4807F.Data.SSN,
                FirstName = i4807F.Data.FirstName,
                MiddleName = i4807F.Data.MiddleName,
                LastName = i4807F.Data.LastName,
                SecondLastName = i4807F.Data.SecondLastName,
                CompanyName = i4807F.Data.CompanyName,

                ControlNumber = i4807F.SerialNumber.ToString("000000000"),
                ControlNumberOriginal = i4807F.OriginalSerialNumber.ToString("000000000"),
                PayeeEmail = i4807F.Contractor.Email,
            };
        }

        public static I480_7GPdf Map7GToPdf(Informative4807G informative, Company company, bool printWatermark)
        {
            // The PayeeName rule has a side effect: when an individual has no second last name,
            // the interpolated string still ends with the space placed before it.
            return new I480_7GPdf
            {
                PrintWatermark = printWatermark,

                Amended = informative.Amended,
                AmendedDate = informative.AmendedDate,
                AmendedReason = informative.AmendmentReason,

                Deleted = informative.DocumentType == DocumentType.Deleted,
                ConfirmationNumber = informative.EFileConfirmationNumber,
                WithholdingAgentEin = company.EIN.ToEIN(),
                WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns),
                WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address,
                CompanyPhone = company.Phone.PhoneFormat(),
                CompanyEmail = company.Email,
                PayeeSSN = informative.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ? informative.Contractor.SSN.ToSSN() : informative.Contractor.SSN.ToEIN(),
                PayeeName = informative.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ?
                    $"{informative.Contractor.FirstName} {(string.IsNullOrWhiteSpace(informative.Contractor.MiddleName) ? string.Empty : informative.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(informative.Contractor.MiddleName) ? string.Empty : ". ")}{informative.Contractor.LastName} {informative.Contractor.SecondLastName}" :
                    informative.Contractor.CompanyName,
                PayeeAddress = informative.Contractor.PostalAddress,

                Line1 = informative.Data.Line1,
                Line2 = informative.Data.Line2,
                Line2Other = informative.Data.Line2Other,
                Line3 = informative.Data.Line3,

                Line4 = informative.Data.AmountPaid?.Line4.ToString(MoneyFormat) ?? string.Empty,
                Line5 = informative.Data.AmountPaid?.Line5.ToString(MoneyFormat) ?? string.Empty,
                Line6 = informative.Data.AmountPaid?.Line6.ToString(MoneyFormat) ?? string.Empty,

                Line7 = informative.Data.Line7,
                BankAccountNo = informative.Contractor.BankAccountNo,

                ControlNumber = informative.SerialNumber.ToString("000000000"),
                ControlNumberOriginal = informative.OriginalSerialNumber.ToString("000000000"),
                PayeeEmail = informative.Contractor.Email,
            };
        }
    }
}
