/*
 * Turns informative-return entities into presentation models: a single 480.6C record into the PDF
 * entity, and lists of informatives into rows for a contractor report. Each method reads the
 * company and contractor data of the record and formats identifiers, names, amounts and serial
 * numbers as strings. Missing amount data becomes empty strings rather than zeros. The base-type
 * list method also issues a query per 480.6SP row to get that form's option flags, so its cost
 * grows with the number of such rows.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils.Extensions;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class InformativeMapping
    {
        /// <summary>
        /// Mapea una forma 480.6C a una entidad que puede ser enviada al Reporting Engine para generar el PDF.
        /// </summary>
        public static RalmeVia.Module.PRPay22.PdfMappings.Entities.I480_6CPdf Map6CToPdf(Data.Entities.Informatives.Informative4806C i4806C, Data.Entities.Company company, bool printWatermark)
        {

            // Contractor and company are dereferenced without null checks, so either being null
            // throws NullReferenceException. PayeeSSN uses AlternateId when SSN is nine zeros,
            // otherwise ToSSN for individuals and ToEIN for other contractor types. PayeeName for
            // individuals follows "{0} {1}{2}{3} {4}": FirstName "F", MiddleName "m", LastName
            // "L", SecondLastName "S" gives "F M. L S". The whole middle name is upper-cased, and
            // a blank middle name drops both it and ". ", giving "F L S". Every amount uses the
            // Data?.AmountPaid?/AmountWithheld? chain, so a null Data or sub-object yields ""
            // through the ?? fallback instead of throwing.
            var pdf = new RalmeVia.Module.PRPay22.PdfMappings.Entities.I480_6CPdf
            {
                PrintWatermark = printWatermark,

                Amended = i4806C.Amended,
                AmendedDate = i4806C.AmendedDate,
                AmendedReason = i4806C.AmendmentReason,
                Deleted = i4806C.DocumentType == Data.Entities.Informatives.DocumentType.Deleted,
                ConfirmationNumber = i4806C.EFileConfirmationNumber,
                WithholdingAgentEin = company.EIN.ToEIN(),
                WithholdingAgentName = RalmeVia.Module.PRPay22.Infrastructure.Helpers.CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns),
                WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address,
                CompanyPhone = company.Phone.PhoneFormat(),
                CompanyEmail = company.Email,
                PayeeSSN = (i4806C.Contractor.SSN == "000000000")
                    ? i4806C.Contractor.AlternateId
                    : (i4806C.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual
                        ? i4806C.Contractor.SSN.ToSSN()
                        : i4806C.Contractor.SSN.ToEIN()),
                PayeeName = i4806C.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual
                    ? String.Format("{0} {1}{2}{3} {4}",
                        i4806C.Contractor.FirstName,
                        String.IsNullOrWhiteSpace(i4806C.Contractor.MiddleName) ? String.Empty : i4806C.Contractor.MiddleName.ToUpperInvariant(),
                        String.IsNullOrWhiteSpace(i4806C.Contractor.MiddleName) ? String.Empty : ". ",
                        i4806C.Contractor.LastName,
                        i4806C.Contractor.SecondLastName)
                    : i4806C.Contractor.CompanyName,
                PayeeAddress = i4806C.Contractor.PostalAddress,
                PayeeBankAccountNo = i4806C.Contractor.BankAccountNo,
                DividendsPercent = i4806C.Data?.DividendsPercent.ToString() ?? string.Empty,
                RoyaltiesPercent = i4806C.Data?.RoyaltiesPercent.ToString() ?? string.Empty,
                SalariesWagesCompensations = i4806C.Data?.AmountPaid?.SalariesWagesCompensations.ToString(MoneyFormat) ?? string.Empty,
                WithheldSalariesWagesCompensations = i4806C.Data?.AmountWithheld?.SalariesWagesCompensations.ToString(MoneyFormat) ?? string.Empty,
                ServicesRenderedIndependentContractors = i4806C.Data?.AmountPaid?.ServicesRenderedIndependentContractors.ToString(MoneyFormat) ?? string.Empty,
                WithheldServicesRenderedIndependentContractors = i4806C.Data?.AmountWithheld?.ServicesRenderedIndependentContractors.ToString(MoneyFormat) ?? string.Empty,
                CompensationPaidByIntlAsscFedSportTeam = i4806C.Data?.AmountPaid?.CompensationPaidByIntlAsscFedSportTeam.ToString(MoneyFormat) ?? string.Empty,
                WithheldCompensationPaidByIntlAsscFedSportTeam = i4806C.Data?.AmountWithheld?.CompensationPaidByIntlAsscFedSportTeam.ToString(MoneyFormat) ?? string.Empty,
                SaleOfProperty = i4806C.Data?.AmountPaid?.SaleOfProperty.ToString(MoneyFormat) ?? string.Empty,
                WithheldSaleOfProperty = i4806C.Data?.AmountWithheld?.SaleOfProperty.ToString(MoneyFormat) ?? string.Empty,
                Dividends = i4806C.Data?.AmountPaid?.Dividends.ToString(MoneyFormat) ?? string.Empty,
                WithheldDividends = i4806C.Data?.AmountWithheld?.Dividends.ToString(MoneyFormat) ?? string.Empty,
                Dividends10 = i4806C.Data?.AmountPaid?.Dividends10.ToString(MoneyFormat) ?? string.Empty,
                WithheldDividends10 = i4806C.Data?.AmountWithheld?.Dividends10.ToString(MoneyFormat) ?? string.Empty,
                Dividends15 = i4806C.Data?.AmountPaid?.Dividends15.ToString(MoneyFormat) ?? string.Empty,
                WithheldDividends15 = i4806C.Data?.AmountWithheld?.Dividends15.ToString(MoneyFormat) ?? string.Empty,
                Royalties = i4806C.Data?.AmountPaid?.Royalties.ToString(MoneyFormat) ?? string.Empty,
                WithheldRoyalties = i4806C.Data?.AmountWithheld?.Royalties.ToString(MoneyFormat) ?? string.Empty,
                RoyaltiesGreater10Pct = i4806C.Data?.AmountPaid?.RoyaltiesGreater10Pct.ToString(MoneyFormat) ?? string.Empty,
                WithheldRoyaltiesGreater10Pct = i4806C.Data?.AmountWithheld?.RoyaltiesGreater10Pct.ToString(MoneyFormat) ?? string.Empty,
                Interest = i4806C.Data?.AmountPaid?.Interest.ToString(MoneyFormat) ?? string.Empty,
                WithheldInterest = i4806C.Data?.AmountWithheld?.Interest.ToString(MoneyFormat) ?? string.Empty,
                Rents = i4806C.Data?.AmountPaid?.Rents.ToString(MoneyFormat) ?? string.Empty,
                WithheldRents = i4806C.Data?.AmountWithheld?.Rents.ToString(MoneyFormat) ?? string.Empty,
                PublicShows = i4806C.Data?.AmountPaid?.PublicShows.ToString(MoneyFormat) ?? string.Empty,
                WithheldPublicShows = i4806C.Data?.AmountWithheld?.PublicShows.ToString(MoneyFormat) ?? string.Empty,
                Others = i4806C.Data?.AmountPaid?.Others.ToString(MoneyFormat) ?? string.Empty,
                WithheldOthers = i4806C.Data?.AmountWithheld?.Others.ToString(MoneyFormat) ?? string.Empty,
                PaymentsForServicesRenderedOutsideOfPuertoRico = i4806C.Data?.AmountPaid?.PaymentsForServicesRenderedOutsideOfPuertoRico.ToString(MoneyFormat) ?? string.Empty,
                OtherPaymentsNotSubjectWithholding = i4806C.Data?.AmountPaid?.OtherPaymentsNotSubjectWithholding.ToString(MoneyFormat) ?? string.Empty,
                IsAlien = !String.IsNullOrWhiteSpace(i4806C.Contractor.AlternateId),
                WithheldProfesionalAndAdvisorAct48 = i4806C.Data?.AmountWithheld?.ProfesionalAndAdvisorAct48.ToString(MoneyFormat) ?? string.Empty,
                Total = i4806C.Data?.AmountPaid?.Total.ToString(MoneyFormat) ?? string.Empty,
                WithheldTotal = i4806C.Data?.AmountWithheld?.Total.ToString(MoneyFormat) ?? string.Empty,
                ControlNumber = i4806C.SerialNumber.ToString("000000000"),
                ControlNumberOriginal = i4806C.OriginalSerialNumber.ToString("000000000"),
                PayeeEmail = i4806C.Contractor.Email
            };

            // IsAlien is true whenever AlternateId is non-blank, even if SSN is not nine zeros.
            // ControlNumber and ControlNumberOriginal pad to nine digits, so 1234 becomes
            // "000001234".
            return pdf;
        }

        /// <summary>
        /// Builds one report row per entry, in input order; an empty list returns an empty list.
        /// Overload choice is made at compile time from the list's static type: a
        /// List&lt;Informative4806SP&gt; binds to the other overload, because List&lt;T&gt; is
        /// invariant and does not convert to List&lt;InformativeReturnBase&gt;.
        /// </summary>
        public static List<Models.Reports.Contractor.InformativesReportModel> MapToReportList(List<Data.Entities.Informatives.InformativeReturnBase> datas, Data.Entities.Company compan)
        {
            var models = new List<Models.Reports.Contractor.InformativesReportModel>();

            foreach (var data in datas)
            {
                // Both flags stay false for every form type except 480.6SP, so non-SP rows always
                // report false for these two options.
                bool allowLessThan500 = false;
                bool allowMoreThan500 = false;

                if (data.InformativeType == Data.Enums.InformativeType.I480_6SP)
                {
                    // The query returns a model whose Informative is cast directly to
                    // Informative4806SP. A different runtime type throws InvalidCastException and
                    // a null Informative throws NullReferenceException on the next line. Company
                    // and form come from the row, so the query targets the same record.
                    var sp = ((Data.Entities.Informatives.Informative4806SP)simplyCQRS.Bus
                                .Query<Models.I480.InformativeModel>(new CQRS.Queries.InformativeByIdQuery { Id = data.Id, CompanyId = data.CompanyId, Form = data.InformativeType })
                                .Informative);

                    allowLessThan500 = sp.CreatedWithAllowLessThan500Option;
                    allowMoreThan500 = sp.CreatedWithAllowMoreThan500Option;
                }

                // The SSN and name rules match Map6CToPdf: nine zeros selects AlternateId, and
                // otherwise the contractor type picks ToSSN or ToEIN. SerialNumber is padded to
                // nine characters with leading zeros, so 42 gives "000000042". DocumentType is the
                // enum member's name, not its numeric value.
                models.Add(new Models.Reports.Contractor.InformativesReportModel
                {
                    ContractorSocialSecurity = data.Contractor.SSN == "000000000" ? data.Contractor.AlternateId : data.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ? data.Contractor.SSN.ToSSN() : data.Contractor.SSN.ToEIN(),
                    ContractorName = data.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ? String.Format("{0} {1}{2}{3} {4}", data.Contractor.FirstName, String.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? String.Empty : data.Contractor.MiddleName.ToUpperInvariant(), String.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? String.Empty : ". ", data.Contractor.LastName, data.Contractor.SecondLastName) : data.Contractor.CompanyName,
                    SerialNumber = data.SerialNumber.ToString().PadLeft(9, '0'),
                    EFileConfirmationNumber = data.EFileConfirmationNumber,
                    DocumentType = data.DocumentType.ToString(),
                    CreatedWithAllowLessThan500Option = allowLessThan500,
                    CreatedWithAllowMoreThan500Option = allowMoreThan500
                });
            }

            return models;
        }

        /// <summary>
        /// Serves lists already typed as 480.6SP, so no per-row query is needed. The SSN rule here
        /// has no nine-zero check, so a zero SSN is passed to ToSSN or ToEIN instead of being
        /// replaced by AlternateId.
        /// </summary>
        public static List<Models.Reports.Contractor.InformativesReportModel> MapToReportList(List<Data.Entities.Informatives.Informative4806SP> datas, Data.Entities.Company compan)
        {
            var models = new List<Models.Reports.Contractor.InformativesReportModel>();

            foreach (var data in datas)
            {
                // CreatedWithAllowMoreThan500Option comes from the contractor's exemption data. It
                // is true only when HasExemptCode is set and ExemptCode is non-empty, not from the
                // entity's CreatedWithAllowMoreThan500Option. CreatedWithAllowLessThan500Option is
                // not assigned, and ExemptCode is copied into the row as it stands.
                models.Add(new Models.Reports.Contractor.InformativesReportModel
                {
                    ContractorSocialSecurity = data.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ? data.Contractor.SSN.ToSSN() : data.Contractor.SSN.ToEIN(),
                    ContractorName = data.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ? String.Format("{0} {1}{2}{3} {4}", data.Contractor.FirstName, String.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? String.Empty : data.Contractor.MiddleName.ToUpperInvariant(), String.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? String.Empty : ". ", data.Contractor.LastName, data.Contractor.SecondLastName) : data.Contractor.CompanyName,
                    SerialNumber = data.SerialNumber.ToString().PadLeft(9, '0'),
                    EFileConfirmationNumber = data.EFileConfirmationNumber,
                    DocumentType = data.DocumentType.ToString(),
                    ExemptCode = data.Contractor.ExemptCode,
                    CreatedWithAllowMoreThan500Option = data.Contractor.HasExemptCode && !String.IsNullOrEmpty(data.Contractor.ExemptCode),
                });
            }

            // Rows keep the input order, and the list contains exactly one row per input entity.
            return models;
        }
    }
}
