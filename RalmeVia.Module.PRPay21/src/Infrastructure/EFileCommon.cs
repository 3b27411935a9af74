/*
 * Builds the fixed-layout header records for e-filing informative returns: a submitter record
 * (GetI480SuRecord), a payer record (GetI480PaRecord) and an I480.5 summary record
 * (Get4805Records). Each method cleans the free-text company, preparer and contact fields through
 * string extensions. Each also normalizes the ZIP by trimming it and left-padding it with zeros to
 * five characters, then splits the first five characters from any remainder, which becomes the
 * extension. The SU and PA records read the company's informative-returns address, while the
 * I480.5 record uses the postal address and takes its counts and totals from a CQRS summary query.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay21.CQRS.Queries;
using RalmeVia.Module.PRPay21.Data.Entities;
using RalmeVia.Module.PRPay21.Data.Enums;
using RalmeVia.Module.PRPay21.Data.Entities.Informatives;
using RalmeVia.Module.PRPay21.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay21.Infrastructure.Helpers.W2;
using RalmeVia.Resources;
using RalmeVia.Utils.Extensions;
using Company = RalmeVia.Module.PRPay21.Data.Entities.Company;
using Preparer = RalmeVia.Module.PRPay21.Data.Entities.Preparer;
using RalmeVia.Module.PRPay21.Infrastructure.Helpers;

namespace RalmeVia.Module.PRPay21.Infrastructure
{
    class EFileCommon
    {
        /// <summary>
        /// Create Employer or Transmitter Record
        /// </summary>
        public static I480SURecordStructure GetI480SuRecord(Company company, Preparer preparer, bool resubmit)
        {
            // Of the contact, only the name is cleaned and limited here; the phone, email and fax
            // are copied as returned.
            var contact = MiscHelpers.GetInformativesContact(company, true);

            // Blank or null gives "00000", "901" gives "00901", and "009011234" is kept and later
            // split into "00901" and "1234". Padding to five first keeps Substring(0, 5) below
            // from running past the end.
            var zipCode = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ?
                                    string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            // Same normalization for the preparer's physical-address ZIP, which feeds the
            // submitter fields, not the company fields.
            var preparerZip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ?
                                    string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            // Company fields are upper-cased after cleaning, while the submitter fields keep the
            // case the extensions return. SubmitterEin is the company's EIN. The submitter name is
            // "First Last", with "-Second" added only when a second last name is present.
            return new I480SURecordStructure
            {
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                ResubIndicator = resubmit ? "1" : "0",
                CompanyName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(57, true).ToUpper(), // UpperCase just in case ToEfileNoSpecialCharacterOrSymbol is changed
                CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ToEfileNoSpecialCharacterOrSymbol(22, true).ToUpper(),
                CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true).ToUpper(),
                CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                CompanyZip = zipCode.Substring(0, 5),
                CompanyZipExt = zipCode.Length > 5 ? zipCode.Substring(5, zipCode.Length - 5) : string.Empty,
                SubmitterEin = company.EIN,
                SubmitterName = string.Format("{0} {1}{2}",
                                    preparer.FirstName.ToEfileNoSpecialCharacterOrSymbol(),
                                    preparer.LastName.ToEfileNoSpecialCharacterOrSymbol(),
                                    (!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" + preparer.SecondLastName.ToEfileNoSpecialCharacterOrSymbol() : string.Empty)),
                SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(22, true),
                SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true),
                SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
                SubmitterState = preparer.PINS.PhysicalAddress.State,
                SubmitterZipCode = preparerZip.Substring(0, 5),
                SubmitterZipCodeExt = preparerZip.Length > 5 ? preparerZip.Substring(5, preparerZip.Length - 5) : string.Empty,
                ContactName = contact.CompleteName.ToEfileNoSpecialCharacterOrSymbol(27),
                ContactPhoneNumber = contact.MainPhone,
                ContactEmail = contact.Email,
                ContactFax = contact.Fax
            };
        }

        /// <summary>
        /// Year, form type and file type are copied through unchanged. Unlike the SU record, the
        /// payer name is resolved with the informative-returns settings passed to GetPayerName, and
        /// only the contact's email is used.
        /// </summary>
        public static I480PARecordStructure GetI480PaRecord(Company company, Preparer preparer, string year, string formType, string fileType)
        {
            var contact = MiscHelpers.GetInformativesContact(company, true);
            // Same five-character padding as in GetI480SuRecord, so the EmployerPostalZip split
            // cannot fail on a short ZIP.
            var zipCode = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ?
                                    string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');


            return new I480PARecordStructure
            {
                TaxYear = year,
                PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty, // 1 = Sent by the organization that submitted the file || Blank if prepared by self
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                EmployerEin = company.EIN,
                FormType = formType,
                FileType = fileType,
                EmployerName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns).ToEfileNoSpecialCharacterOrSymbol(57, true),
                EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ToEfileNoSpecialCharacterOrSymbol(22, true),
                EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true),
                EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                EmployerPostalZip = zipCode.Substring(0, 5),
                EmployerPostalZipExt = zipCode.Length > 5 ? zipCode.Substring(5, zipCode.Length - 5) : string.Empty,
                ContactEmail = contact.Email
            };
        }

        /// <summary>
        /// Create I480.5 Record
        /// </summary>
        public static I4805_RecordStructure Get4805Records(EfileCommonValues efileValues)
        {
            // The query runs synchronously. Its TotalCount, TotalWithheld, TotalPaid and
            // PenaltyWithheld become the record's document count and money totals, so the record
            // reflects what is stored for this company and informative type at call time.
            var result = simplyCQRS.Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery
                                                                                             {
                                                                                                 CompanyId = efileValues.Company.Id,
                                                                                                 InformativeType = efileValues.InformativeType
                                                                                             });

            // Fix zip code 
            var zipCode = string.IsNullOrWhiteSpace(efileValues.Company.PostalAddress.Zip) ?
                                    string.Empty.PadLeft(5, '0') : efileValues.Company.PostalAddress.Zip.Trim().PadLeft(5, '0');


            // Unlike the SU and PA records, the address comes from Company.PostalAddress, the
            // state is also cleaned, and the ZIP extension is always four characters: "009011234"
            // gives "1234", "009011" gives "0001", and "901" gives "0000". DocumentType is "O"
            // only when FileType is exactly "O"; any other value, null included, gives "A".
            var resultObj = new I4805_RecordStructure
            {
                DocumentType = efileValues.FileType == "O" ? "O" : "A", // A = Amendment; O = Initial
                FormType = efileValues.FormType,
                TaxYear = efileValues.Year,
                PayerIdType = CompanyHelper.GetPayerIdType(efileValues.Company),
                WithholdingAgentEin = efileValues.Company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(efileValues.Company).ToEfileNoSpecialCharacterOrSymbol(30),
                WithholdingAgentPostalAddressLine1 = efileValues.Company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true),
                WithholdingAgentPostalAddressLine2 = efileValues.Company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true),
                WithholdingAgentPostalCity = efileValues.Company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = efileValues.Company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalZip = zipCode.Substring(0, 5),
                WithholdingAgentPostalZipExt = zipCode.Length > 5 ? zipCode.Substring(5, zipCode.Length - 5).PadLeft(4, '0') : "0000",
                NumberOfDocuments = result.TotalCount,
                TotalAmountWithheld = result.TotalWithheld,
                TotalAmountPaid = result.TotalPaid,
                PenaltyWithheld = result.PenaltyWithheld,
                TaxPayerType = CompanyHelper.GetTaxPayerType(efileValues.Company) // Government Entity (Y:Yes, N:No)
            };

            // The reason is set for every non-"O" file type, since those are all sent as
            // amendments; a blank reason falls back to "Correcciones".
            if (efileValues.FileType != "O")
            {
                // IsNullOrEmpty is used here, so a whitespace-only reason is kept as given rather
                // than replaced.
                resultObj.ReasonForChange = !string.IsNullOrEmpty(efileValues.AmendedReason) ? efileValues.AmendedReason : "Correcciones";
            }

            return resultObj;
        }

        /// <summary>
        /// Null or whitespace gives "00000"; otherwise the trimmed value is left-padded to at least
        /// five characters, and longer values come back unchanged.
        /// </summary>
        public static string FormatZip(string zip)
        {
            if (!string.IsNullOrWhiteSpace(zip))
            {
                return zip.Trim().PadLeft(5, '0');
            }
            return string.Empty.PadLeft(5, '0');
        }

        /// <summary>
        /// Expects FormatZip's output: a string shorter than five characters makes Substring throw
        /// ArgumentOutOfRangeException, and null throws NullReferenceException.
        /// </summary>
        public static string FormatPostalZip(string zip)
        {
            return zip.Substring(0, 5);
        }

        /// <summary>
        /// Gives "0000" when nothing follows the fifth character; otherwise it returns the
        /// remainder left-padded to four, so "009011" gives "0001". Like FormatPostalZip, it
        /// expects a non-null zip.
        /// </summary>
        public static string FormatPostalZipExt(string zip)
        {
            if (zip.Length <= 5)
            {
                return "0000";
            }

            // Extension zip code all records Except type N = First 4 digits
            return zip.Substring(5, zip.Length - 5).PadLeft(4, '0');
        }
    }

    /// <summary>
    /// Bundles the inputs of Get4805Records into one argument, which reads the company, year, form
    /// type, file type, amended reason and informative type from it.
    /// </summary>
    class EfileCommonValues
    {
        public Company Company { get; set; }
        public string Year { get; set; }
        public string FormType { get; set; }
        public string FileType { get; set; }
        public string AmendedReason { get; set; }
        public InformativeType InformativeType { get; set; }
        public DocumentType DocumentType { get; set; }
    }
}
