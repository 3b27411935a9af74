/*
 * Reports how much of each serial number range is used for W2 and W2C forms. For every range in
 * the saga, the handler passes the range and the serial numbers already on the company's forms to
 * SerialNumberUtil.GetAvailableNumbersForRange, ignoring 0, the value deassignment writes for an
 * unassigned form. It turns each answer into a SerialNumberModel holding the available count, the
 * assigned count and the next free number. W2 ranges are checked only against W2 forms, and W2C
 * ranges only against W2C forms.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Config.Helpers;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.Models;
using RalmeVia.Utils.Helpers;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
	public class W2GetSerialNumberStatsSaga : ISaga
	{
		public string CompanyId { get; set; }
		public List<SerialNumber> W2SerialNumbers { get; set; }
		public List<SerialNumber> W2CSerialNumbers { get; set; }
	}

	public class W2GetSerialNumberStatsSagaResult
	{
		public List<SerialNumberModel> W2SerialNumbers { get; set; }
		public List<SerialNumberModel> W2CSerialNumbers { get; set; }
	}

	public class W2GetSerialNumberStatsSagaHandler : SagaHandler<W2GetSerialNumberStatsSaga, W2GetSerialNumberStatsSagaResult>
	{
		public override W2GetSerialNumberStatsSagaResult Handle(W2GetSerialNumberStatsSaga saga)
		{
			var result = new W2GetSerialNumberStatsSagaResult
			{
				W2CSerialNumbers = new List<SerialNumberModel>(),
				W2SerialNumbers = new List<SerialNumberModel>()
			};

		    var w2s = Bus.Query<List<W2>>(new W2AllForCompanyQuery
		                                      {
		                                          CompanyId = saga.CompanyId
		                                      });
			// A null range list is treated as empty, so the result holds an empty list rather than
			// null.
			foreach (var serialNumber in saga.W2SerialNumbers ?? new List<SerialNumber>())
			{
                var available = SerialNumberUtil.GetAvailableNumbersForRange(serialNumber.Start, serialNumber.End,
                                                                             w2s.Where(x => x.SerialNumber != 0).
                                                                             Select(x => x.SerialNumber)
                    );

				// Assigned is the range size minus the free numbers; if the util reports 100
				// numbers with 97 free, Assigned is 3. Next is the first free number, or the
				// default value when the range is full.
				var serialNumberModel = new SerialNumberModel
				{
					Start = serialNumber.Start,
					End = serialNumber.End,
                    Available = available.AvailableNumbers.Count,
                    Assigned = available.TotalNumberCount - available.AvailableNumbers.Count,
                    Next = available.AvailableNumbers.FirstOrDefault(),
				};
				result.W2SerialNumbers.Add(serialNumberModel);
			}

            var w2cs = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery
                                                {
                                                    CompanyId = saga.CompanyId
                                                });
			// Same calculation as above, using the W2C ranges and the W2C forms' serial numbers.
			foreach (var serialNumber in saga.W2CSerialNumbers ?? new List<SerialNumber>())
			{
                var available = SerialNumberUtil.GetAvailableNumbersForRange(serialNumber.Start, serialNumber.End,
                w2cs.Where(x => x.SerialNumber != 0).Select(x=>x.SerialNumber)
                    );

				var serialNumberModel = new SerialNumberModel
				{
					Start = serialNumber.Start,
					End = serialNumber.End,
                    Available = available.AvailableNumbers.Count,
                    Assigned = available.TotalNumberCount - available.AvailableNumbers.Count,
                    Next = available.AvailableNumbers.FirstOrDefault(),
				};
				result.W2CSerialNumbers.Add(serialNumberModel);
			}
			return result;
		}
	}
}
