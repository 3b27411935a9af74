/*
 * Builds three e-file record objects from a company and its preparer: a submitter record, a payer
 * record, and a 4805 summary record whose counts and totals come from a query sent through the
 * bus. Every ZIP goes through the same normalization: it is trimmed and left-padded with '0' to
 * five characters. The first five characters become the ZIP and anything after them becomes the
 * extension. The methods share no state and can be called in any order.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Utils.Extensions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Infrastructure
{
    /// <summary>
    /// Stateless holder of static builders; callers pass in the entities and receive a populated
    /// record structure.
    /// </summary>
    class EFileCommon
    {
        /// <summary>
        /// Fills the submitter record from the informative-returns address of the company and from
        /// the preparer's physical address. The resubmit flag maps to "1" or "0".
        /// </summary>
        public static I480SURecordStructure GetI480SuRecord(Company company, Preparer preparer, bool resubmit)
        {
            // The same contact supplies the contact name, main phone, email and fax fields.
            CompanyContact informativesContact = MiscHelpers.GetInformativesContact(company, true);

            // For example, " 682 " becomes "00682" with an empty extension, "006829876" splits
            // into "00682" and "9876", and a blank ZIP becomes "00000". PadLeft never shortens, so
            // Substring(0, 5) always has five characters to take.
            var companyZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                ? string.Empty.PadLeft(5, '0')
                : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            // Same normalization as the company ZIP, applied to the preparer's physical address.
            var submitterZip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip)
                ? string.Empty.PadLeft(5, '0')
                : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            // Company name and address fields are uppercased, but the submitter address fields are
            // not. Names are cut to 57 characters and street lines to 22.
            return new I480SURecordStructure
            {
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                ResubIndicator = resubmit ? "1" : "0",
                CompanyName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(57, true).ToUpper(),
                CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ToEfileNoSpecialCharacterOrSymbol(22, true).ToUpper(),
                CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true).ToUpper(),
                CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                CompanyZip = companyZip.Substring(0, 5),
                CompanyZipExt = companyZip.Length > 5 ? companyZip.Substring(5, companyZip.Length - 5) : string.Empty,
                SubmitterEin = company.EIN,
                SubmitterName = string.Format("{0} {1}{2}",
                    preparer.FirstName.ToEfileNoSpecialCharacterOrSymbol(),
                    preparer.LastName.ToEfileNoSpecialCharacterOrSymbol(),
                    !string.IsNullOrWhiteSpace(preparer.SecondLastName)
                        ? "-" + preparer.SecondLastName.ToEfileNoSpecialCharacterOrSymbol()
                        : string.Empty),
                SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(22, true),
                SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true),
                SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
                SubmitterState = preparer.PINS.PhysicalAddress.State,
                SubmitterZipCode = submitterZip.Substring(0, 5),
                SubmitterZipCodeExt = submitterZip.Length > 5 ? submitterZip.Substring(5, submitterZip.Length - 5) : string.Empty,
                ContactName = informativesContact.CompleteName.ToEfileNoSpecialCharacterOrSymbol(27),
                ContactPhoneNumber = informativesContact.MainPhone,
                ContactEmail = informativesContact.Email,
                ContactFax = informativesContact.Fax
            };
        }

        /// <summary>
        /// Fills the payer record for the given tax year, form type and file type from the
        /// informative-returns address. The payer name passes that section to GetPayerName.
        /// </summary>
        public static I480PARecordStructure GetI480PaRecord(Company company, Preparer preparer, string year,
            string formType, string fileType)
        {
            var informativesContact = MiscHelpers.GetInformativesContact(company, true);
            // Same ZIP normalization as in GetI480SuRecord.
            var zip =
                string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                    ? string.Empty.PadLeft(5, '0')
                    : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            // PreparerCode is "1" only when the preparer type is Company; every other type leaves
            // it empty.
            return new I480PARecordStructure
            {
                TaxYear = year,
                PreparerCode = (preparer.PreparerType == PreparerType.Company) ? "1" : string.Empty,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                EmployerEin = company.EIN,
                FormType = formType,
                FileType = fileType,
                EmployerName =
                    CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns).ToEfileNoSpecialCharacterOrSymbol(57, true),
                EmployerPostalAddressLine1 =
                    company.AnnualInformation.InformativeReturns.Address.Street.ToEfileNoSpecialCharacterOrSymbol(22,
                        true),
                EmployerPostalAddressLine2 =
                    company.AnnualInformation.InformativeReturns.Address.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true),
                EmployerPostalCity =
                    company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                EmployerPostalZip = zip.Substring(0, 5),
                EmployerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty,
                ContactEmail = informativesContact.Email
            };
        }

        /// <summary>
        /// Builds the 4805 summary. Totals come from the bus query, and the preparer block is
        /// filled only when a paid specialist prepared the return.
        /// </summary>
        public static I4805_RecordStructure Get4805Records(Company company, string year, string formType, string fileType,
            string amendedReason, InformativeType informativeType, Preparer preparer)
        {
            // The summary is filtered by company id and informative type, so its document count
            // and amounts cover only that type.
            var summaryResult = Bus.Query<Informative4805SummaryQueryResult>(
                new Informative4805SummaryQuery
                {
                    CompanyId = company.Id,
                    InformativeType = informativeType
                });

            // Unlike the other two records, this one uses the company's PostalAddress rather than
            // the informative-returns address.
            var postalZipTemp = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
                ? string.Empty.PadLeft(5, '0')
                : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            // DocumentType is "O" only for the exact string "O"; any other file type yields "A".
            // The ZIP extension here is padded to four digits: "0068212" gives "0012", and a
            // five-character ZIP gives "0000".
            var data = new I4805_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                FormType = formType,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName =
                    CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30),
                WithholdingAgentPostalAddressLine1 =
                    company.PostalAddress.Street
                        .ToEfileNoSpecialCharacterOrSymbol(35, true),
                WithholdingAgentPostalAddressLine2 =
                    company.PostalAddress.Urbanization
                        .ToEfileNoSpecialCharacterOrSymbol(35, true),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalZip = postalZipTemp.Substring(0, 5),
                WithholdingAgentPostalZipExt =
                    postalZipTemp.Length > 5 ? postalZipTemp.Substring(5, postalZipTemp.Length - 5).PadLeft(4, '0') : "0000",
                NumberOfDocuments = summaryResult.TotalCount,
                TotalAmountWithheld = summaryResult.TotalWithheld,
                TotalAmountPaid = summaryResult.TotalPaid,
                PenaltyWithheld = summaryResult.PenaltyWithheld,
                SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0,
                TaxPayerType = CompanyHelper.GetTaxPayerType(company)
            };

            // The preparer fields stay unset unless the informative-returns flag marked a paid
            // specialist.
            if (data.SpecialistPaidForPreparation == 1)
            {
                // A preparer of type User counts as self-employed (1); any other type gives 0.
                data.SpecialistSelfEmployed = preparer.PreparerType == PreparerType.User ? 1 : 0;
                // Null or "00000" leaves the registration empty; otherwise it is left-padded to
                // seven digits, so "1234" becomes "0001234".
                data.RegistrationNo = (preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000")
                    ? string.Empty
                    : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                data.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                data.PreparerFirstName = preparer.FirstName;
                data.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // The last name is split on spaces. "Rivera Ortiz" yields "Rivera" here and
                // "Ortiz" as the mother's last name. Any words after the second are dropped.
                data.PreparerLastName = preparer.LastName != null
                    ? preparer.LastName.Split(' ').FirstOrDefault()
                    : string.Empty;
                data.PreparerMotherMaidenLastName = preparer.LastName != null && preparer.LastName.Contains(' ')
                    ? preparer.LastName.Split(' ')[1]
                    : string.Empty;

                data.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                data.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                data.PreparerTown = preparer.PINS.PhysicalAddress.City;
                data.PreparerState = preparer.PINS.PhysicalAddress.State;
                // The ZIP is parsed as integers. int.Parse throws a FormatException if the trimmed
                // ZIP holds anything but digits, such as a hyphen.
                var preparerZip = FormatZip(preparer.PINS.PhysicalAddress.Zip);
                data.PreparerZipCode =
                    int.Parse(preparerZip.Substring(0, 5));
                // "0068212" yields extension "0012", which parses to 12; a plain five-digit ZIP
                // yields 0.
                data.PreparerZipCodeExtension =
                    int.Parse(preparerZip.Length > 5
                        ? preparerZip.Substring(5, preparerZip.Length - 5).PadLeft(4, '0')
                        : "0000");
            }

            // Only amended files carry a reason; a null or empty reason defaults to
            // "Correcciones".
            if (fileType != "O")
            {
                data.ReasonForChange = string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason;
            }

            return data;
        }

        /// <summary>
        /// The same trim-and-pad normalization used inline above: a blank value gives "00000", and
        /// "682" gives "00682".
        /// </summary>
        public static string FormatZip(string zip)
        {
            return string.IsNullOrWhiteSpace(zip)
            ? string.Empty.PadLeft(5, '0')
            : zip.Trim().PadLeft(5, '0');
        }

        /// <summary>
        /// Expects at least five characters, such as the output of FormatZip. A shorter string
        /// makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public static string FormatPostalZip(string zip)
        {
            return zip.Substring(0, 5);
        }

        /// <summary>
        /// Returns the characters after the fifth, padded to four digits, or "0000" when there are
        /// none. For example, "006829" gives "0009".
        /// </summary>
        public static string FormatPostalZipExt(string zip)
        {
            return zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";
        }

    }
}
