/*
 * Result of the serial-number stats saga: one model per stored serial-number range.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.SerialNumber
{
    public class InformativesGetSerialNumberStatsSagaResult
    {
        public List<SerialNumberModel> SerialNumbers { get; set; }
    }
}
