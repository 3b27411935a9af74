/*
 * Builds an e-file status report for one company. It fetches the company's e-file projections, the
 * application settings and the company record through the bus, then produces one report row per
 * projection. Each row repeats the company's name, EIN, address and phone, and adds the form, the
 * period, a localized status text and a confirmation-number note.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay19.CQRS.Queries;
using RalmeVia.Module.PRPay19.Data.Indexes;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay19.Models.EFile;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay19.CQRS.Sagas
{
    /// <summary>
    /// Request for the report, holding only the company id that both the projection query and the
    /// company query use.
    /// </summary>
    public class EFileStatusCompanyReportSaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class EFileStatusCompanyReportSagaResponse
    {
        public int LanguageId { get; set; }
        public string EIN { get; set; }
        public List<EFileStatusReportModel> EFileStatusReportList { get; set; }
    }

    public class EFileStatusCompanyReportSagaHandler : SagaHandler<EFileStatusCompanyReportSaga, EFileStatusCompanyReportSagaResponse>
    {
        public override EFileStatusCompanyReportSagaResponse Handle(EFileStatusCompanyReportSaga saga)
        {
            var eFileListStatus = Bus.Query<List<EFileProjection>>(new EfileStatusQuery
            {
                CompanyId = saga.CompanyId
            });

            var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
            int languageId = application.SystemSetup.Preferences.LanguageId;

            var company = Bus.Query<Data.Entities.Company>(new CompanyQuery
            {
                CompanyId = saga.CompanyId
            });

            var model = new EFileStatusDescriptionModel();

            // A language id of 2 selects the Spanish descriptions; any other value uses English.
            Dictionary<string, string> statusDescription = languageId == 2 ? model.Spanish : model.English;

            List<EFileStatusReportModel> eFileStatusReport = new List<EFileStatusReportModel>();

            // An empty projection list gives an empty report list, not an error.
            foreach (var item in eFileListStatus)
            {
                // Both lookups use the dictionary indexer, so a status code missing from the
                // chosen dictionary throws KeyNotFoundException. Notes is the localized
                // "confirmation_number" label, then ": ", then the projection's confirmation
                // number.
                eFileStatusReport.Add(new EFileStatusReportModel()
                {
                    EIN = company.EIN.ToEIN(),
                    CompanyName = company.Name,
                    AddressLine1 = company.PostalAddress.Street,
                    AddressLine2 = company.PostalAddress.Urbanization,
                    City = company.PostalAddress.City,
                    State = company.PostalAddress.State,
                    ZipCode = company.PostalAddress.Zip,
                    Phone = company.Phone.PhoneFormat(),
                    Form = item.Form,
                    Period = item.Period,
                    Status = statusDescription[item.EFileStatus],
                    Notes = $"{string.Format("{0}: ", statusDescription["confirmation_number"])}{item.ConfirmationNumber}"
                });
            };

            // The response holds the raw company EIN, while each row holds the value formatted by
            // ToEIN.
            return new EFileStatusCompanyReportSagaResponse
            {
                LanguageId = application.SystemSetup.Preferences.LanguageId,
                EIN = company.EIN,
                EFileStatusReportList = eFileStatusReport
            };
        }
    }
}
