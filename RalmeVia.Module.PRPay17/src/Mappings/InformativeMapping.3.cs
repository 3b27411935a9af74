/*
 * Turns 480.6C informative records and lists of informative return records into flat, mostly
 * string-valued models: one to fill a PDF form and one to build report rows. Map6CToPdf copies the
 * amendment and deletion markers, the withholding agent's identity from the Company, the payee's
 * identity from the Contractor, and each paid and withheld amount as formatted money text. The
 * three MapToReportList overloads walk a list and build one report row per record. They format the
 * taxpayer id and display name the same way the PDF mapping does. Nothing is cached between calls;
 * each call builds and returns new objects.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.Mappings
{
    public static partial class InformativeMapping
    {
        #region 480.6C

        /// <summary>
        /// Builds a new PDF model from a single record. i4806C, its Contractor, company and
        /// company.AnnualInformation.InformativeReturns are dereferenced without checks, so they
        /// must be non-null. i4806C.Data may be null.
        /// </summary>
        public static I480_6CPdf Map6CToPdf(Informative4806C i4806C, Company company, bool printWatermark)
        {
            var sum4806C = new I480_6CPdf();

            sum4806C.PrintWatermark = printWatermark;
            sum4806C.Amended = i4806C.Amended;
            sum4806C.AmendedDate = i4806C.AmendedDate;
            sum4806C.AmendedReason = i4806C.AmendmentReason;
            // Deleted is true only for DocumentType.Deleted. Any other document type prints as not
            // deleted.
            sum4806C.Deleted = i4806C.DocumentType == DocumentType.Deleted;
            sum4806C.ConfirmationNumber = i4806C.EFileConfirmationNumber;

            sum4806C.WithholdingAgentEin = company.EIN.ToEIN();
            sum4806C.WithholdingAgentName = company.AnnualInformation.InformativeReturns.CompanyName;
            sum4806C.WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address;

            // When the stored SSN is exactly the nine-character string "000000000", AlternateId is
            // printed as stored, with no formatting. Otherwise Individual contractors get SSN
            // formatting and every other contractor type gets EIN formatting of the same SSN
            // field.
            sum4806C.PayeeSSN = i4806C.Contractor.SSN == "000000000" ? i4806C.Contractor.AlternateId :
                i4806C.Contractor.ContractorTypeId == ContractorType.Individual ? i4806C.Contractor.SSN.ToSSN() : i4806C.Contractor.SSN.ToEIN();

            // For Individual contractors the pattern "{0} {1}{2}{3} {4}" yields, for example,
            // First "Ana", Middle "luis", Last "Ruiz", SecondLast "Soto" → "Ana LUIS. Ruiz Soto".
            // The whole middle name is uppercased, not shortened to an initial. A blank middle
            // name drops both the name and the ". ", giving "Ana Ruiz Soto". An empty
            // SecondLastName leaves a trailing space. Other contractor types use CompanyName.
            sum4806C.PayeeName = i4806C.Contractor.ContractorTypeId == ContractorType.Individual ?
                string.Format("{0} {1}{2}{3} {4}", i4806C.Contractor.FirstName, string.IsNullOrWhiteSpace(i4806C.Contractor.MiddleName) ? string.Empty : i4806C.Contractor.MiddleName.ToUpperInvariant(), string.IsNullOrWhiteSpace(i4806C.Contractor.MiddleName) ? string.Empty : ". ", i4806C.Contractor.LastName, i4806C.Contractor.SecondLastName) : i4806C.Contractor.CompanyName;

            sum4806C.PayeeAddress =i4806C.Contractor.PostalAddress;
            sum4806C.PayeeBankAccountNo = i4806C.Contractor.BankAccountNo;
            // The percentages use the default ToString with no money format. They become an empty
            // string only when Data itself is null.
            sum4806C.DividendsPercent = i4806C.Data?.DividendsPercent.ToString() ?? string.Empty;
            sum4806C.RoyaltiesPercent = i4806C.Data?.RoyaltiesPercent.ToString() ?? string.Empty;
            // Each amount pair reads from AmountPaid and AmountWithheld separately, formatted with
            // the class's MoneyFormat. If Data or either side is null, that box is left as an
            // empty string rather than a zero amount. So a record with AmountPaid but no
            // AmountWithheld prints only the paid column.
            sum4806C.SalariesWagesCompensations = i4806C.Data?.AmountPaid?.SalariesWagesCompensations.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldSalariesWagesCompensations = i4806C.Data?.AmountWithheld?.SalariesWagesCompensations.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.ServicesRenderedIndependentContractors = i4806C.Data?.AmountPaid?.ServicesRenderedIndependentContractors.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldServicesRenderedIndependentContractors = i4806C.Data?.AmountWithheld?.ServicesRenderedIndependentContractors.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.CompensationPaidByIntlAsscFedSportTeam = i4806C.Data?.AmountPaid?.CompensationPaidByIntlAsscFedSportTeam.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldCompensationPaidByIntlAsscFedSportTeam = i4806C.Data?.AmountWithheld?.CompensationPaidByIntlAsscFedSportTeam.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.SaleOfProperty = i4806C.Data?.AmountPaid?.SaleOfProperty.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldSaleOfProperty = i4806C.Data?.AmountWithheld?.SaleOfProperty.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.Dividends = i4806C.Data?.AmountPaid?.Dividends.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldDividends = i4806C.Data?.AmountWithheld?.Dividends.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.Dividends10 = i4806C.Data?.AmountPaid?.Dividends10.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldDividends10 = i4806C.Data?.AmountWithheld?.Dividends10.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.Dividends15 = i4806C.Data?.AmountPaid?.Dividends15.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldDividends15 = i4806C.Data?.AmountWithheld?.Dividends15.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.Royalties = i4806C.Data?.AmountPaid?.Royalties.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldRoyalties = i4806C.Data?.AmountWithheld?.Royalties.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.RoyaltiesGreater10Pct = i4806C.Data?.AmountPaid?.RoyaltiesGreater10Pct.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldRoyaltiesGreater10Pct = i4806C.Data?.AmountWithheld?.RoyaltiesGreater10Pct.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.Interest = i4806C.Data?.AmountPaid?.Interest.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldInterest = i4806C.Data?.AmountWithheld?.Interest.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.Rents = i4806C.Data?.AmountPaid?.Rents.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldRents = i4806C.Data?.AmountWithheld?.Rents.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.PublicShows = i4806C.Data?.AmountPaid?.PublicShows.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldPublicShows = i4806C.Data?.AmountWithheld?.PublicShows.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.Others = i4806C.Data?.AmountPaid?.Others.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldOthers = i4806C.Data?.AmountWithheld?.Others.ToString(MoneyFormat) ?? string.Empty;
            // The totals are copied from the source object as stored; they are not recomputed here
            // from the lines above, so they can only differ from those lines if the source data
            // does.
            sum4806C.Total = i4806C.Data?.AmountPaid?.Total.ToString(MoneyFormat) ?? string.Empty;
            sum4806C.WithheldTotal = i4806C.Data?.AmountWithheld?.Total.ToString(MoneyFormat) ?? string.Empty;
            // The "000000000" custom format zero-pads to nine digits, for example 1234 →
            // "000001234". Longer values are not truncated. OriginalSerialNumber is formatted the
            // same way whether or not the record is amended.
            sum4806C.ControlNumber = i4806C.SerialNumber.ToString("000000000");
            sum4806C.ControlNumberOriginal = i4806C.OriginalSerialNumber.ToString("000000000");
            sum4806C.PayeeEmail = i4806C.Contractor.Email;

            return sum4806C;
        }

        #endregion

        /// <summary>
        /// Builds one row per element, in list order. An empty list yields an empty list, and a
        /// null list throws at the foreach. Each element's Contractor must be non-null.
        /// </summary>
        public static List<InformativesReportModel> MapToReportList(List<InformativeReturnBase> datas, Company compan)
        {
            var reportModel = new List<InformativesReportModel>();

            foreach (var data in datas)
            {
                // Uses the same id and name rules as Map6CToPdf, including the nine-zero SSN
                // fallback to AlternateId. SerialNumber is padded with PadLeft(9, '0') instead of
                // a numeric format, so 42 → "000000042". DocumentType is the enum member's name.
                reportModel.Add(new InformativesReportModel
                {
                    ContractorSocialSecurity = data.Contractor.SSN == "000000000"? data.Contractor.AlternateId :
                    data.Contractor.ContractorTypeId==ContractorType.Individual ? data.Contractor.SSN.ToSSN():data.Contractor.SSN.ToEIN(),
                    ContractorName = data.Contractor.ContractorTypeId == ContractorType.Individual ?
                    string.Format("{0} {1}{2}{3} {4}", data.Contractor.FirstName, string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : data.Contractor.MiddleName.ToUpperInvariant(), string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : ". ", data.Contractor.LastName, data.Contractor.SecondLastName)
                    : data.Contractor.CompanyName,                    
                    SerialNumber = data.SerialNumber.ToString().PadLeft(9, '0'),
                    EFileConfirmationNumber =  data.EFileConfirmationNumber,
                    DocumentType = data.DocumentType.ToString()
                });
            }
            return reportModel;
        }

        /// <summary>
        /// Unlike the base-record overload, this one has no nine-zero SSN check, so the SSN field
        /// is always formatted as an SSN or EIN. It also fills ExemptCode and the two option flags.
        /// </summary>
        public static List<InformativesReportModel> MapToReportList(List<Informative4806A> datas, Company compan)
        {
            var reportModel = new List<InformativesReportModel>();

            foreach (var data in datas)
            {
                // CreatedWithAllowMoreThan1500Option is derived from the contractor, not from the
                // record. It is true only when HasExemptCode is true and ExemptCode is non-empty.
                // For example, HasExemptCode true with ExemptCode "" gives false.
                reportModel.Add(new InformativesReportModel
                {
                    ContractorSocialSecurity = data.Contractor.ContractorTypeId == ContractorType.Individual ? data.Contractor.SSN.ToSSN() : data.Contractor.SSN.ToEIN(),
                    ContractorName = data.Contractor.ContractorTypeId == ContractorType.Individual ?
                string.Format("{0} {1}{2}{3} {4}", data.Contractor.FirstName, string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : data.Contractor.MiddleName.ToUpperInvariant(), string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : ". ", data.Contractor.LastName, data.Contractor.SecondLastName)
                    : data.Contractor.CompanyName,
                    SerialNumber = data.SerialNumber.ToString().PadLeft(9, '0'),
                    EFileConfirmationNumber = data.EFileConfirmationNumber,
                    DocumentType = data.DocumentType.ToString(),
                    ExemptCode = data.Contractor.ExemptCode,
                    CreatedWithAllowLessThan500Option = data.CreatedWithAllowLessThan500Option,
                    CreatedWithAllowMoreThan1500Option = data.Contractor.HasExemptCode && !string.IsNullOrEmpty(data.Contractor.ExemptCode)
                });
            }
            return reportModel;
        }

        /// <summary>
        /// Same row layout as the 480.6A overload, but ExemptCode is not copied into the row.
        /// </summary>
        public static List<InformativesReportModel> MapToReportList(List<Informative4806B> datas, Company compan)
        {
            var reportModel = new List<InformativesReportModel>();

            foreach (var data in datas)
            {
                // Here CreatedWithAllowMoreThan1500Option is true only when HasExemptCode is false
                // and ExemptCode is null or empty. For example, HasExemptCode false with
                // ExemptCode "X" gives false, and HasExemptCode true gives false. This is not the
                // plain negation of the 480.6A expression, so the two overloads can disagree for
                // the same contractor.
                reportModel.Add(new InformativesReportModel
                {
                    ContractorSocialSecurity = data.Contractor.ContractorTypeId == ContractorType.Individual ? data.Contractor.SSN.ToSSN() : data.Contractor.SSN.ToEIN(),
                    ContractorName = data.Contractor.ContractorTypeId == ContractorType.Individual ?
                string.Format("{0} {1}{2}{3} {4}", data.Contractor.FirstName, string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : data.Contractor.MiddleName.ToUpperInvariant(), string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : ". ", data.Contractor.LastName, data.Contractor.SecondLastName)
                    : data.Contractor.CompanyName,
                    SerialNumber = data.SerialNumber.ToString().PadLeft(9, '0'),
                    EFileConfirmationNumber = data.EFileConfirmationNumber,
                    DocumentType = data.DocumentType.ToString(),
                    CreatedWithAllowLessThan500Option = data.CreatedWithAllowLessThan500Option,
                    CreatedWithAllowMoreThan1500Option = !data.Contractor.HasExemptCode && string.IsNullOrEmpty(data.Contractor.ExemptCode)
                });
            }
            return reportModel;
        }      
    }
}
