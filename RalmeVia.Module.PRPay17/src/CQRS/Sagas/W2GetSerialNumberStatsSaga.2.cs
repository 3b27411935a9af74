/*
 * Reports usage statistics for a company's W2 and W2C serial number ranges. All of the company's
 * W2s and W2Cs are loaded once. Each requested range is then checked against the non-zero serial
 * numbers of its own form type, giving counts of available and assigned numbers and the next free
 * one. W2 ranges are checked only against W2 serials, and W2C ranges only against W2C serials.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Helpers;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class W2GetSerialNumberStatsSagaHandler : SagaHandler<W2GetSerialNumberStatsSaga, W2GetSerialNumberStatsSagaResult>
    {
        public override W2GetSerialNumberStatsSagaResult Handle(W2GetSerialNumberStatsSaga saga)
        {
            // Both lists start empty, so the result never holds null lists, even when no ranges
            // are given.
            var result = new W2GetSerialNumberStatsSagaResult
            {
                W2CSerialNumbers = new List<SerialNumberModel>(),
                W2SerialNumbers = new List<SerialNumberModel>()
            };

            var w2S = Bus.Query<List<W2>>(new W2AllForCompanyQuery { CompanyId = saga.CompanyId });
           
            // A null list of ranges is treated as empty and adds no entries.
            foreach (var number in saga.W2SerialNumbers ?? new List<SerialNumber>())
            {
                var assignedNumbers = SerialNumberUtil.GetAvailableNumbersForRange(
                           number.Start,
                           number.End,
                           from w2 in w2S where w2.SerialNumber != 0 select w2.SerialNumber);

                var serialNumberModel = new SerialNumberModel
                    {
                        Start = number.Start,
                        End = number.End,
                        Available = assignedNumbers.AvailableNumbers.Count,
                        Assigned = assignedNumbers.TotalNumberCount - assignedNumbers.AvailableNumbers.Count,
                        Next = assignedNumbers.AvailableNumbers.FirstOrDefault()
                    };

                result.W2SerialNumbers.Add(serialNumberModel);
            }

            // W2C ranges go through the same steps as the W2 loop, using the W2C serial numbers.
            var w2CS = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery { CompanyId = saga.CompanyId });

            foreach (var number in saga.W2CSerialNumbers ?? new List<SerialNumber>())
            {
                var assignedNumbers = SerialNumberUtil.GetAvailableNumbersForRange(
                           number.Start,
                           number.End,
                           from w2c in w2CS where w2c.SerialNumber != 0 select w2c.SerialNumber);

                var serialNumberModel = new SerialNumberModel
                    {
                        Start = number.Start,
                        End = number.End,
                        Available = assignedNumbers.AvailableNumbers.Count,
                        Assigned = assignedNumbers.TotalNumberCount - assignedNumbers.AvailableNumbers.Count,
                        Next = assignedNumbers.AvailableNumbers.FirstOrDefault()
                    };

                result.W2CSerialNumbers.Add(serialNumberModel);
            }

            return result;
        }
    }

    public class W2GetSerialNumberStatsSagaResult
    {
        public List<SerialNumberModel> W2SerialNumbers { get; set; }
        public List<SerialNumberModel> W2CSerialNumbers { get; set; }
    }
}
