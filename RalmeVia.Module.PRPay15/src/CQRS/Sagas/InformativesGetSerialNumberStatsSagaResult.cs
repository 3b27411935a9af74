/*
 * Reports usage of a company's informative serial number ranges. The handler resolves the saga's
 * company id, loads the company, and reads its configured ranges for the given informative type
 * and amended flag. It also queries every number already in use for that same type and flag. For
 * each range, SerialNumberUtil works out which numbers remain free, and the handler returns one
 * SerialNumberModel per range, in the order the ranges come back.
 */
namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    using System.Collections.Generic;
    using System.Linq;
    using RalmeVia.Data;
    using RalmeVia.Module.PRPay15.CQRS.Queries;
    using RalmeVia.Module.PRPay15.Data.Entities;
    using RalmeVia.Module.PRPay15.Data.Enums;
    using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;
    using RalmeVia.Module.PRPay15.Models;
    using RalmeVia.Utils.Helpers;
    using RalmeVia.Utils.Utilities;

    using Raven.Client;

    using simplyCQRS;
    using simplyCQRS.Saga;

    public class InformativesGetSerialNumberStatsSaga : ISaga
    {
        public string CompanyId { get; set; }

        public InformativeType InformativeType { get; set; }

        public bool Amended { get; set; }
    }

    public class InformativesGetSerialNumberStatsSagaHandler
        : SagaHandler<InformativesGetSerialNumberStatsSaga, InformativesGetSerialNumberStatsSagaResult>
    {
        private readonly IDocumentSession _session;

        public InformativesGetSerialNumberStatsSagaHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override InformativesGetSerialNumberStatsSagaResult Handle(InformativesGetSerialNumberStatsSaga saga)
        {
            // Load takes the key produced by GetStringId, not the raw CompanyId.
            string companyIdStr = this._session.GetStringId<Company>(saga.CompanyId);

            var company = this._session.Load<Company>(companyIdStr);

            var result = new InformativesGetSerialNumberStatsSagaResult
            {
                SerialNumbers = this.GetSerialNumberStats(company, saga.InformativeType, saga.Amended)
            };
            return result;
        }

        private List<SerialNumberModel> GetSerialNumberStats(
            Company company,
            InformativeType informativeType,
            bool amended)
        {
            var serialNumbers = MiscHelpers.GetInformativesSerialNumberCollection(company, informativeType, amended);
            var statsModel = new List<SerialNumberModel>();
            // One in-use list serves every range; the util picks out which assigned numbers matter
            // for each range.
            var assignedNumbers = Bus.Query<List<long>>(
                new InformativesSerialNumbersInUseQuery
                {
                    CompanyId = company.Id,
                    InformativeType = informativeType,
                    Amended = amended
                });
            // A company with no ranges for this type gets an empty list instead of null.
            if (serialNumbers == null)
            {
                serialNumbers = new List<SerialNumber>();
            }
            foreach (var serial in serialNumbers)
            {
                var availableNumbersInfo = SerialNumberUtil.GetAvailableNumbersForRange(
                    serial.Start,
                    serial.End,
                    assignedNumbers);

                // Assigned is the util's total count minus the free count. Next is the first free
                // number, or the element type's default when none is free. For example, a reported
                // total of 10 with 7 free gives Available 7 and Assigned 3.
                var serialModel = new SerialNumberModel
                {
                    Start = serial.Start,
                    End = serial.End,
                    Available = availableNumbersInfo.AvailableNumbers.Count,
                    Assigned = availableNumbersInfo.TotalNumberCount - availableNumbersInfo.AvailableNumbers.Count,
                    Next = availableNumbersInfo.AvailableNumbers.FirstOrDefault()
                };

                statsModel.Add(serialModel);
            }

            return statsModel;
        }
    }

    /// <summary>
    /// Result of the handler; when the handler builds it, SerialNumbers is never null.
    /// </summary>
    public class InformativesGetSerialNumberStatsSagaResult
    {
        public List<SerialNumberModel> SerialNumbers { get; set; }
    }
}
