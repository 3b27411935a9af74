/*
 * Exposes a POST endpoint on the configured purge route that binds and validates a purge request
 * and turns its comma-separated employer list and optional date strings into values. It then sends
 * purge commands on the bus for the chosen option, sends an audit message and returns an empty
 * JSON body with status 200. Input that fails validation gets a 400 before any command is sent.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using simplyCQRS;
using Nancy;
using Nancy.ModelBinding;
using Nancy.Validation;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    public class PurgeDataModule : NancyModule
    {
        /// <summary>
        /// The injected Raven session is used only to lift its request limit; all commands go
        /// through the static Bus.
        /// </summary>
        public PurgeDataModule(IDocumentSession session)
            : base(RoutesConfig.Instance.ApiPurge)
        {
            Post["/"] = x =>
            {
                var data = this.Bind<PurgeDataModel>();
                var validationResult = this.Validate(data);

                if (!validationResult.IsValid)
                {
                    return Response.AsJson("Invalid options sent to Purge module.",
                            Nancy.HttpStatusCode.BadRequest);
                }

                // Split keeps empty entries, so "A,,B" yields three names, one of them empty.
                var employers = data.Employers.Split(',').ToList();
                // A missing date widens the range: no DateFrom gives DateTime.MinValue and no
                // DateTo gives DateTime.MaxValue. DateTime.Parse uses the current culture and
                // throws on text it cannot read.
                var from = string.IsNullOrEmpty(data.DateFrom) ? DateTime.MinValue : DateTime.Parse(data.DateFrom);
                var to = string.IsNullOrEmpty(data.DateTo) ? DateTime.MaxValue : DateTime.Parse(data.DateTo);

                foreach (var company in employers)
                {
                    session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
                    switch (data.Option)
                    {
                        case PurgeDataType.Employees:
                            Bus.Send(new PurgeEmployeesCommand { Companies = employers });
                            break;
                        case PurgeDataType.Contractors:
                            Bus.Send(new PurgeContractorsCommand { Companies = employers });
                            break;
                        case PurgeDataType.Payroll:
                            Bus.Send(new PurgePayrollsCommand { Companies = employers, DateFrom = from, DateTo = to });
                            break;
                        case PurgeDataType.Payments:
                            // Each selected name must match an InformativeType member exactly,
                            // including case, or Enum.Parse throws and the request fails.
                            var types = data.PaymentsSelected.Select(s => (InformativeType)Enum.Parse(typeof(InformativeType), s))
                                                             .ToList();
                            Bus.Send(new PurgePaymentsCommand
                            {
                                Companies = employers,
                                DateFrom = from,
                                DateTo = to,
                                SelectedTypes = types
                            });
                            break;
                    }
                }

                var niceMessage = new AuditCommand();
                // The audit text lists the employer string exactly as it was received.
                niceMessage.Message = string.Format("Purge of {0} data succeeded for the following companies: {1}.", 
                        data.Option.ToString(),
                        data.Employers);
                Bus.Send(niceMessage);

                return Response.AsJson("", Nancy.HttpStatusCode.OK);
            };
        }
    }
}
