/*
 * Defines a saga message that carries a company id together with separate serial number lists for
 * W2 and W2C forms.
 */
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class W2GetSerialNumberStatsSaga : ISaga
    {
        public string CompanyId { get; set; }
        public List<SerialNumber> W2SerialNumbers { get; set; }
        public List<SerialNumber> W2CSerialNumbers { get; set; }
    }
}
