/*
 * Builds the e-file status report for one company. The handler fetches the company's e-file
 * projections, the application language and the company record. It turns each projection into a
 * row that carries the company's address block and a localized status. Status texts and the
 * confirmation label come from a single description set chosen by language. The response returns
 * the rows together with the language id and the unformatted EIN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.EFile;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class EFileStatusCompanyReportSaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    /// <summary>
    /// Report result: the rows plus the language id and raw EIN, so the caller can render headers
    /// without reading the rows.
    /// </summary>
    public class EFileStatusCompanyReportSagaResponse
    {
        public Int32 LanguageId { get; set; }
        public string EIN { get; set; }

        public List<EFileStatusReportModel> EFileStatusReportList { get; set; }
    }

    public class EFileStatusCompanyReportSagaHandler : SagaHandler<EFileStatusCompanyReportSaga, EFileStatusCompanyReportSagaResponse>
    {
        public override EFileStatusCompanyReportSagaResponse Handle(EFileStatusCompanyReportSaga saga)
        {
            // One row is produced per projection, so when the query returns none the response
            // holds an empty list.
            IEnumerable<EFileProjection> efiles = Bus.Query<List<EFileProjection>>(new EfileStatusQuery
            {
                CompanyId = saga.CompanyId
            });

            var appInformation = Bus.Query<Application>(new ApplicationQuery());
            var languageId = appInformation.SystemSetup.Preferences.LanguageId;

            var company = Bus.Query<Company>(new CompanyQuery
                {
                   CompanyId = saga.CompanyId
                });

            var statusDescriptions = new EFileStatusDescriptionModel();

            // Language id 2 selects Spanish descriptions; any other id falls back to English.
            var descriptions = languageId == 2 ? statusDescriptions.Spanish : statusDescriptions.English;

            List<EFileStatusReportModel> efileList = new List<EFileStatusReportModel>();

            foreach (EFileProjection eFile in efiles)
            {
                // Company fields repeat on every row, and the row EIN goes through ToEIN while the
                // response keeps the raw value. Status is looked up by the projection's status
                // key. Notes joins the confirmation label, a colon and a space, and the number, so
                // label L and number 123 give "L: 123".
                efileList.Add(new EFileStatusReportModel
                {
                    EIN = company.EIN.ToEIN(),
                    CompanyName = company.Name,
                    AddressLine1 = company.PostalAddress.Street,
                    AddressLine2 = company.PostalAddress.Urbanization,
                    City = company.PostalAddress.City,
                    State = company.PostalAddress.State,
                    ZipCode = company.PostalAddress.Zip,
                    Phone = company.Phone.PhoneFormat(),
                    Form = eFile.Form,
                    Period = eFile.Period,
                    Status = descriptions[eFile.EFileStatus],
                    Notes = string.Format("{0}{1}", string.Format("{0}: ", descriptions["confirmation_number"]), eFile.ConfirmationNumber)
                });
            }

            // LanguageId is read again from the same settings object, so it equals the id used to
            // choose the descriptions.
            return new EFileStatusCompanyReportSagaResponse()
            {
                LanguageId = appInformation.SystemSetup.Preferences.LanguageId,
                EIN = company.EIN,
                EFileStatusReportList = efileList
            };
        }
    }
}
