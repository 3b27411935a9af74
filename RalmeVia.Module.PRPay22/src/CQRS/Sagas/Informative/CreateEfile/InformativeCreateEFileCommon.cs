/*
 * Looks up the payee id type and id of the original informative that an amended one refers to.
 * GetOriginalPayee finds the Original document with the same company, informative type and serial
 * number. Serial numbers are compared against the informative's OriginalSerialNumber. The id type
 * comes from one of three CompanyHelper functions, chosen by informative type group. The id is
 * padded with spaces to 11 characters. PayeeOriginal carries the two strings back, and both stay
 * null when the informative is itself of document type Amended, when no original matches, or when
 * its type is not listed.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    // External References
    using Data.Entities;
    using Data.Entities.Informatives;
    using Data.Enums;
    using Infrastructure.Helpers;
    using Models.I480;
    using Queries;
    using simplyCQRS;

    public class InformativeCreateEFileCommon
    {
        public static PayeeOriginal GetOriginalPayee(Data.Entities.Informatives.InformativeReturnBase informative, string fileType)
        {
            var payee = new PayeeOriginal();

            if (informative.DocumentType == DocumentType.Amended)
            {
                return payee;
            }

            // pageSize 1 means only the first matching original is used.
            var informativesResults = Bus.Query<InformativesSearchQueryResult>(new InformativesSearchQuery()
            {
                CompanyId = informative.CompanyId,
                InformativeType = informative.InformativeType,
                FilterByDocumentType = true,
                DocumentType = DocumentType.Original,
                FilterBySerialNumber = true,
                SerialNumber = informative.OriginalSerialNumber,
                PagingModel = new InformativePagingModel()
                {
                    currentPage = 1,
                    pageSize = 1
                }
            });

            // The groups differ in how the id type is derived: the first group allows an alternate
            // id, the second also allows types "4" and "5", and the third uses only the contractor
            // type.
            switch (informative.InformativeType)
            {
                case InformativeType.I480_6A:
                case InformativeType.I480_6B:
                case InformativeType.I480_7E:
                case InformativeType.I480_7F:
                case InformativeType.I480_7G:
                    if (informativesResults.Informatives.Count > 0)
                    {
                        payee.PayeeIdType = CompanyHelper.GetTypeIdPayeeIncludingAlternateId(informativesResults.Informatives[0].Contractor).ToString();

                        if (payee.PayeeIdType == "1" || payee.PayeeIdType == "2")
                        {
                            // Space-padded on the left, e.g. "123456789" becomes "  123456789".
                            payee.PayeeId = informativesResults.Informatives[0].Contractor.SSN.PadLeft(11, ' ');
                        }

                        if (payee.PayeeIdType == "3")
                        {
                            payee.PayeeId = informativesResults.Informatives[0].Contractor.AlternateId.PadLeft(11, ' ');
                        }
                    }
                    break;

                case InformativeType.I480_6C:
                case InformativeType.I480_7:
                case InformativeType.I480_7C:
                    if (informativesResults.Informatives.Count > 0)
                    {
                        payee.PayeeIdType = CompanyHelper.GetTypeIdPayeeIncludingItinIdnCidn(informativesResults.Informatives[0].Contractor).ToString();

                        switch (payee.PayeeIdType)
                        {
                            case "1":
                            case "2":
                                payee.PayeeId = informativesResults.Informatives[0].Contractor.SSN.PadLeft(11, ' ');
                                break;
                            case "3":
                                // Only in this group is the alternate id stripped of dashes before
                                // padding, and only for type "3".
                                payee.PayeeId = informativesResults.Informatives[0].Contractor.AlternateId.Replace("-", "").PadLeft(11, ' ');
                                break;
                            case "4":
                            case "5":
                                payee.PayeeId = informativesResults.Informatives[0].Contractor.AlternateId.PadLeft(11, ' ');
                                break;
                        }
                    }
                    break;
                case InformativeType.I480_6D:
                case InformativeType.I480_7A:
                case InformativeType.I480_7B:
                case InformativeType.I480_7D:
                case InformativeType.I480_6SP:
                case InformativeType.I480_6G:
                    if (informativesResults.Informatives.Count > 0)
                    {
                        // The id type comes from the contractor type alone, and the SSN is used
                        // for every id type.
                        payee.PayeeIdType = CompanyHelper.GetTypeIdPayee(informativesResults.Informatives[0].Contractor.ContractorTypeId).ToString();
                        payee.PayeeId = informativesResults.Informatives[0].Contractor.SSN.PadLeft(11, ' ');
                    }
                    break;
            }

            return payee;
        }
    }

    /// <summary>
    /// Holds the original payee's id type and id; both are null unless GetOriginalPayee finds a
    /// matching original.
    /// </summary>
    public class PayeeOriginal
    {
        public string PayeeIdType { get; set; }
        public string PayeeId { get; set; }
    }
}
