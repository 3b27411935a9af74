/*
 * Handles a POST on the purge API route by binding the request body to a purge model, validating
 * it and sending one purge command per comma-separated employer, chosen by the requested option.
 * Payroll and payment purges also carry a date window, which is open-ended where a bound is left
 * empty. After the loop, a single audit command records the purge, and the handler replies with an
 * empty JSON body and status 200.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using Nancy.Validation;
using NLog;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.Purge;
using Raven.Client;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class PurgeDataModule : NancyModule
    {
        public PurgeDataModule(IDocumentSession session)
            : base(RoutesConfig.Instance.ApiPurge)
        {
            Post["/"] = _ =>
                        {
                            var purgeObj = this.Bind<PurgeDataModel>();
                            var validationResult = this.Validate(purgeObj);

                            if (!validationResult.IsValid)
                            {
                                // A failed validation returns 400 before any command is sent.
                                return Response.AsJson("Invalid options sent to Purge module.", HttpStatusCode.BadRequest);
                            }

                            // Empty entries are kept, so "A,,B" yields three companies, one of
                            // them the empty string, and each gets its own command.
                            var companies = purgeObj.Employers.Split(',').ToList();
                            // An empty bound widens to DateTime.MinValue or DateTime.MaxValue, and
                            // text that DateTime.Parse cannot read throws.
                            var dateFrom = string.IsNullOrEmpty(purgeObj.DateFrom) ? DateTime.MinValue : DateTime.Parse(purgeObj.DateFrom);
                            var dateTo = string.IsNullOrEmpty(purgeObj.DateTo) ? DateTime.MaxValue : DateTime.Parse(purgeObj.DateTo);

                            foreach (var company in companies)
                            {
                                // Lifts the RavenDB session's per-session request cap to
                                // int.MaxValue.
                                session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;

                                // An option outside these four cases sends nothing for that
                                // company, but the audit below still reports success.
                                switch (purgeObj.Option)
                                {
                                    case PurgeDataType.Employees:
                                        Bus.Send(new PurgeEmployeesCommand { Companies = new List<string> { company } });
                                        break;

                                    case PurgeDataType.Contractors:
                                        Bus.Send(new PurgeContractorsCommand { Companies = new List<string> { company } });
                                        break;

                                    case PurgeDataType.Payroll:
                                        Bus.Send(new PurgePayrollsCommand { Companies = new List<string> { company }, DateFrom = dateFrom, DateTo = dateTo });
                                        break;

                                    case PurgeDataType.Payments:
                                        // Enum.Parse throws on a name not in InformativeType, and
                                        // by then earlier companies' commands have already been
                                        // sent.
                                        var types = purgeObj.PaymentsSelected.Select(s => (InformativeType)Enum.Parse(typeof(InformativeType), s)).ToList();

                                        Bus.Send(new PurgePaymentsCommand { Companies = new List<string> { company }, DateFrom = dateFrom, DateTo = dateTo, SelectedTypes = types });
                                        break;
                                }
                            }

                            // The message quotes the raw Employers text rather than the split
                            // list.
                            var command = new AuditCommand { Message = string.Format("Purge of {0} data succeeded for the following companies: {1}.", purgeObj.Option.ToString(), purgeObj.Employers) };
                            Bus.Send(command);

                            return Response.AsJson(string.Empty, HttpStatusCode.OK);
                        };
        }
    }
}
