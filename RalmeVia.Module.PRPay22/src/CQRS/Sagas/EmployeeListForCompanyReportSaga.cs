/*
 * Builds an e-file status report for one company by asking the bus, in turn, for the company's
 * e-file projections, the application settings and the company record. It then turns each
 * projection into a report row. Every row repeats the same company identification, address and
 * phone, and adds that projection's form, its period, a status text in the chosen language and a
 * confirmation note. The response returns the language id, the unformatted EIN and the list of
 * rows.
 */
using System.Collections.Generic;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Common.Enums;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.Reports;
using RalmeVia.Module.PRPay22.Models.Reports.Enums;
using RalmeVia.Module.PRPay22.Models.Reports.Models;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class EFileStatusCompanyReportSaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class EFileStatusCompanyReportSagaHandler : SagaHandler<EFileStatusCompanyReportSaga, EFileStatusCompanyReportSagaResponse>
    {
        public override EFileStatusCompanyReportSagaResponse Handle(EFileStatusCompanyReportSaga saga)
        {
            var efilesProjection = Bus.Query<List<EFileProjection>>(new EfileStatusQuery() {CompanyId = saga.CompanyId});
            
            var application = Bus.Query<Application>(new ApplicationQuery());
            var languageId = application.SystemSetup.Preferences.LanguageId;

            var company = Bus.Query<Company>(new CompanyQuery() {CompanyId = saga.CompanyId});

            var eFileStatusDescriptionModel = new Models.EFile.EFileStatusDescriptionModel();
            // A language id of 2 selects the Spanish description table, and any other value
            // selects English. That one table supplies both the status text and the note label for
            // every row.
            var eFileStatusDescription = languageId == 2 ? eFileStatusDescriptionModel.Spanish : eFileStatusDescriptionModel.English;

            var efileStatusReports = new List<Models.EFile.EFileStatusReportModel>();
            
            // An empty projection list still runs the three queries above and returns a response
            // whose row list is empty.
            foreach(var efileProjection in efilesProjection)
            {
                efileStatusReports.Add(new Models.EFile.EFileStatusReportModel(){ 
                    EIN = company.EIN.ToEIN(),
                    CompanyName = company.Name,
                    AddressLine1 = company.PostalAddress.Street,
                    AddressLine2 = company.PostalAddress.Urbanization,
                    City = company.PostalAddress.City,
                    State = company.PostalAddress.State,
                    ZipCode = company.PostalAddress.Zip,
                    Phone = company.Phone.PhoneFormat(),
                    Form = efileProjection.Form,
                    Period = efileProjection.Period,
                    Status = eFileStatusDescription[efileProjection.EFileStatus],
                    Notes = string.Format("{0}{1}", string.Format("{0}: ", eFileStatusDescription["confirmation_number"]), efileProjection.ConfirmationNumber)
                });    
            }   

            return new EFileStatusCompanyReportSagaResponse(){ 
                LanguageId = application.SystemSetup.Preferences.LanguageId,
                EIN = company.EIN,
                EFileStatusReportList = efileStatusReports
            };
        }
    }

    public class EFileStatusCompanyReportSagaResponse
    {
        public int LanguageId { get; set; }
        public string EIN { get; set; }
        public List<Models.EFile.EFileStatusReportModel> EFileStatusReportList { get; set; }
    }
}
