/*
 * Carries the input for an informative-forms creation request over the simplyCQRS saga bus: a
 * company key, an amendment reason, two boolean switches and the informative type. It holds no
 * logic of its own, so whichever handler receives it decides how these values are interpreted and
 * applied.
 */
namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    using System.Linq.Expressions;

    using simplyCQRS;
    using simplyCQRS.Saga;
    using Raven.Client;

    using global::RalmeVia.Utils.Helpers;
    using global::RalmeVia.Utils.Exceptions;
    using global::RalmeVia.Data.Entities;
    using global::RalmeVia.Module.PRPay17.CQRS.Queries;
    using global::RalmeVia.Module.PRPay17.Services;
    using global::RalmeVia.Module.PRPay17.Infrastructure;
    using global::RalmeVia.Module.PRPay17.Data.Entities;
    using global::RalmeVia.Module.PRPay17.Data.Entities.Informatives;
    using global::RalmeVia.Module.PRPay17.Data.Indexes;
    using global::RalmeVia.Module.PRPay17.Data.Enums;
    using global::RalmeVia.Module.PRPay17.Models;
    using global::RalmeVia.Module.PRPay17.Infrastructure.Helpers;
    using global::RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
    using NLog;

    public class InformativesCreateFormsSaga: ISaga
    {
        public string CompanyId { get; set; }
        public string AmendmentReason { get; set; }
        public bool CreateALessThan500 { get; set; }
        public bool AllowMoreThan1500InA { get; set; }
        public InformativeType InformativeType { get; set; }
    }
}
