/*
 * Builds per-range serial-number statistics for a company's informatives of one type, original or
 * amended. The company is loaded through the injected document session, its stored serial-number
 * ranges are read, and the numbers already in use come from a bus query. Each range becomes one
 * model with start, end, available and assigned counts and the next number to hand out. When
 * automatic assignment needs more numbers than a range holds, that range's End is widened before
 * its model is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Utils.Helpers;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.SerialNumber
{
    public class InformativesGetSerialNumberStatsSagaHandler : SagaHandler<InformativesGetSerialNumberStatsSaga, InformativesGetSerialNumberStatsSagaResult>
    {
        private readonly IDocumentSession _session;

        public InformativesGetSerialNumberStatsSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override InformativesGetSerialNumberStatsSagaResult Handle(InformativesGetSerialNumberStatsSaga saga)
        {
            // The saga's CompanyId is turned into the session's string document id before Load.
            var companyStringId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyStringId);

            return new InformativesGetSerialNumberStatsSagaResult
                   {
                       SerialNumbers = GetSerialNumberStats(company, saga.InformativeType, saga.Amended, saga)
                   };
        }

        private List<SerialNumberModel> GetSerialNumberStats(Company company, InformativeType informativeType, bool amended, InformativesGetSerialNumberStatsSaga saga)
        {
            var serialNumberCollection = MiscHelpers.GetInformativesSerialNumberCollection(company, informativeType, amended); //serial numbers in database
            var serialNumberModelsResult = new List<SerialNumberModel>(); //serial numbers range for UI.

            var serialNumbersInUse = Bus.Query<List<long>>(new InformativesSerialNumbersInUseQuery
                                                           {
                                                               CompanyId = company.Id,
                                                               InformativeType = informativeType,
                                                               Amended = amended
                                                           });
            // Compared below against the Automatic enum name as a string, which decides both the
            // range start and how Next is computed.
            var controlNumbersType = company.AnnualInformation.InformativeReturns.ControlNumbersType;

            // A company with no stored ranges gives an empty result rather than an error.
            if (serialNumberCollection == null)
            {
                serialNumberCollection = new List<Data.Entities.SerialNumber>();
            }

            foreach (var serialNumber in serialNumberCollection)
            {
                // In-use numbers outside the range are ignored by the range lookup; the lower
                // bound goes through GetStart, so automatic mode replaces the stored start.
                var availableNumbers = SerialNumberUtil.GetAvailableNumbersForRange(GetStart(controlNumbersType, amended, serialNumber.Start), serialNumber.End, serialNumbersInUse);

                // Widens the range so enough numbers exist: with Start 1, 5 new informatives and 3
                // numbers in use, the end becomes 1 - 1 + (5 + 3) = 8, and End is set to the last
                // free number in that widened range, which must contain at least one.
                if (saga.AutomaticAssign && availableNumbers.AvailableNumbers.Count < saga.TotalNewCreatedInformative)
                {
                    var totalInUse = serialNumber.Start - 1 + (saga.TotalNewCreatedInformative + serialNumbersInUse.Count);
                    availableNumbers = SerialNumberUtil.GetAvailableNumbersForRange(GetStart(controlNumbersType, amended, serialNumber.Start), totalInUse, serialNumbersInUse);
                    serialNumber.End = availableNumbers.AvailableNumbers.Last();
                }

                // Assigned is the range size minus the free count; in automatic mode Next is one
                // past End, otherwise it is the first free number, or the element type's default
                // when none remain.
                var serialNumberResult = new SerialNumberModel
                                         {
                                             Start = GetStart(controlNumbersType, amended, serialNumber.Start),
                                             End = serialNumber.End,
                                             Available = availableNumbers.AvailableNumbers.Count,
                                             Assigned = availableNumbers.TotalNumberCount - availableNumbers.AvailableNumbers.Count,
                                             Next = controlNumbersType == ControlNumberType.Automatic.ToString() ? serialNumber.End + 1 : availableNumbers.AvailableNumbers.FirstOrDefault()
                                         };

                serialNumberModelsResult.Add(serialNumberResult);
            }

            return serialNumberModelsResult;
        }

        /// <summary>
        /// In automatic mode the stored start is replaced by one of two fixed values chosen by the
        /// amended flag; in any other mode the stored start is returned unchanged.
        /// </summary>
        private long GetStart(string controlNumbersType, bool amended, long start)
        {
            if (controlNumbersType == ControlNumberType.Automatic.ToString())
            {
                return amended ? 101000001 : 753000001;
            }
            return start;
        }
    }
}
