/*
 * Defines a saga message that carries a company id, an informative type and an amended flag, and a
 * result type with a single long count named LeftUnassigned; no handling logic is defined
 * alongside them.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities.Sequences;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Sequences;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas {
    public class InformativeAssignControlNumbersSaga: ISaga {
        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }
    }

    public class InformativeAssignControlNumbersSagaResult {
        public long LeftUnassigned { get; set; }
    }
}
