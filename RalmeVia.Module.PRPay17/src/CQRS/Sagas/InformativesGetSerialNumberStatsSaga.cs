/*
 * Reports how many serial numbers in each configured range are still free, for one company,
 * informative type and amended flag. The handler loads the company, reads its ranges through
 * MiscHelpers, queries once for the serial numbers already in use, and lets SerialNumberUtil split
 * each range into available and assigned numbers. The result holds one SerialNumberModel per
 * range, in range order.
 */
using FluentValidation;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Helpers;
using Raven.Client;
using simplyCQRS.Saga;
using System.Collections.Generic;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class InformativesGetSerialNumberStatsSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }
    }

    public class InformativesGetSerialNumberStatsSagaHandler : SagaHandler<InformativesGetSerialNumberStatsSaga, InformativesGetSerialNumberStatsSagaResult>
    {
        private readonly IDocumentSession _session;

        public InformativesGetSerialNumberStatsSagaHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override InformativesGetSerialNumberStatsSagaResult Handle(InformativesGetSerialNumberStatsSaga saga)
        {
            // The incoming id is converted to the Company document id before loading.
            var companyId = _session.GetStringId<RalmeVia.Module.PRPay17.Data.Entities.Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            return new InformativesGetSerialNumberStatsSagaResult
            {
                SerialNumbers = GetSerialNumberStats(company, saga.InformativeType, saga.Amended)
            };
        }

        private List<SerialNumberModel> GetSerialNumberStats(Company company,InformativeType informativeType, bool amended)
        {
            var serialNumbersCollection = MiscHelpers.GetInformativesSerialNumberCollection(company, informativeType, amended);
            var model = new List<SerialNumberModel>();
            // The in-use numbers are fetched once, before the loop, and every range is checked
            // against them.
            var presentSerialNumbers = Bus.Query(new InformativesSerialNumbersInUseQuery
            {
                CompanyId = company.Id,
                InformativeType = informativeType,
                Amended = amended
            });
            // Without configured ranges, the result is an empty list rather than null.
            if (serialNumbersCollection == null) serialNumbersCollection = new List<SerialNumber>();
            foreach (var serialNumber in serialNumbersCollection)
            {
                var result = SerialNumberUtil.GetAvailableNumbersForRange(serialNumber.Start, serialNumber.End,presentSerialNumbers);
                
                // Assigned is the range total minus what is still free; for example, a total of 10
                // with 3 available gives 7 assigned. Next is the first available number, or the
                // type's default when the range is full.
                var resultModel = new SerialNumberModel
                {
                    Start = serialNumber.Start,
                    End = serialNumber.End,
                    Available = result.AvailableNumbers.Count,
                    Assigned = result.TotalNumberCount-result.AvailableNumbers.Count,
                    Next = result.AvailableNumbers.FirstOrDefault()
                
                };
                model.Add(resultModel);
            }

            return model; 
        }

    }

    public class InformativesGetSerialNumberStatsSagaResult
    {
        public List<SerialNumberModel> SerialNumbers { get; set; }
    }
}
