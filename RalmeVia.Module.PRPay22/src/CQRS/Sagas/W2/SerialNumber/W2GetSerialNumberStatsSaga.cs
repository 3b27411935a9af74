/*
 * For each supplied W2 and W2C serial range, returns a SerialNumberModel with start, end,
 * available and assigned counts, and the next number. The counts are measured against the nonzero
 * serial numbers already held by the company's W2s or W2Cs respectively. The company's
 * ControlNumbersType, read through CompanyQuery, decides the start and next values. In Automatic
 * mode the start becomes a fixed per-form constant and Next is End + 1; otherwise the supplied
 * start is kept and Next is the first available number. The handler calls no save.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.SerialNumber
{
    using System.Collections.Generic;
    using System.Linq;

    using RalmeVia.Module.PRPay22.CQRS.Queries;
    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Module.PRPay22.Data.Enums;
    using RalmeVia.Module.PRPay22.Models.Company;

    using RalmeVia.Utils.Helpers;

    using simplyCQRS;
    using simplyCQRS.Saga;

    using ControlNumberType = RalmeVia.Module.PRPay22.Data.Enums.ControlNumberType;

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
            // Both result lists are created up front, so a null input list still yields an empty,
            // non-null list.
            var result = new W2GetSerialNumberStatsSagaResult { W2CSerialNumbers = new List<SerialNumberModel>(), W2SerialNumbers = new List<SerialNumberModel>() };
            var w2s = Bus.Query<List<W2>>(new W2AllForCompanyQuery { CompanyId = saga.CompanyId });

            var company =
                Bus.Query<Company>(new CompanyQuery {
                CompanyId = saga.CompanyId });

            // ControlNumbersType is held as a string, which is why it is compared against
            // ControlNumberType.Automatic.ToString() below.
            var controlType = company.AnnualInformation.W2CompanyInfo.ControlNumbersType;

            foreach (var serialNumberObj in saga.W2SerialNumbers ?? new List<SerialNumber>())
            {
                // The availability check uses the same adjusted start that the model reports, so
                // the counts describe the range as shown.
                var availableNumbersObj = SerialNumberUtil.GetAvailableNumbersForRange(
                    GetStart(controlType, false, serialNumberObj.Start),
                    serialNumberObj.End,
                    w2s.Where(x => x.SerialNumber != 0).Select(x => x.SerialNumber));

                // Assigned is TotalNumberCount minus the available count. For example, with a
                // total of 10 and 7 available, Assigned is 3. In Automatic mode with End
                // 753000500, Next is 753000501. Otherwise Next is the first available number, or 0
                // when none remain.
                var serialNumberModelObj = new SerialNumberModel
                {
                    Start = GetStart(controlType, false, serialNumberObj.Start),
                    End = serialNumberObj.End,
                    Available = availableNumbersObj.AvailableNumbers.Count,
                    Assigned = availableNumbersObj.TotalNumberCount - availableNumbersObj.AvailableNumbers.Count,
                    Next = controlType == ControlNumberType.Automatic.ToString() ?
                        serialNumberObj.End + 1 :
                        availableNumbersObj.AvailableNumbers.FirstOrDefault()
                };

                result.W2SerialNumbers.Add(serialNumberModelObj);
            }

            // W2Cs are fetched separately, so W2C ranges are measured only against W2C serial
            // numbers.
            var w2Cs = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery { CompanyId = saga.CompanyId });
            foreach (var serialNumberObj in saga.W2CSerialNumbers ?? new List<SerialNumber>())
            {
                var availableNumbersObj = SerialNumberUtil.GetAvailableNumbersForRange(
                    GetStart(controlType, true, serialNumberObj.Start),
                    serialNumberObj.End,
                    w2Cs.Where(x => x.SerialNumber != 0).Select(x => x.SerialNumber));

                // The same derivation as for W2s applies, but the amended flag is true, so an
                // Automatic start uses the W2C constant.
                var serialNumberModelObj = new SerialNumberModel
                {
                    Start = GetStart(controlType, true, serialNumberObj.Start),
                    End = serialNumberObj.End,
                    Available = availableNumbersObj.AvailableNumbers.Count,
                    Assigned = availableNumbersObj.TotalNumberCount - availableNumbersObj.AvailableNumbers.Count,
                    Next = controlType == ControlNumberType.Automatic.ToString() ?
                        serialNumberObj.End + 1 :
                        availableNumbersObj.AvailableNumbers.FirstOrDefault()
                };

                result.W2CSerialNumbers.Add(serialNumberModelObj);
            }

            return result;
        }

        /// <summary>
        /// Only the Automatic type overrides the start: amended true returns 101000001 and false
        /// returns 753000001. Any other type string, including null, returns the supplied start
        /// unchanged.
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
