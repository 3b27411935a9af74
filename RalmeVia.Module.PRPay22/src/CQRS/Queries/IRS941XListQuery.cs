/*
 * Lists one company's IRS941X forms from IRS941XListIndex as list models, in chronological order.
 * Rows come back sorted by Year, then Quarter, then CreatedOn, all ascending. This differs from
 * the IRS940 list, which is newest first. For example, 2021 Q4 comes before 2022 Q1, and two forms
 * for the same quarter are listed in the order they were created. AmendedDocumentId fills the
 * model's AmendedId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS941;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS941XListQuery : IQuery
    {
        #region Properties

        public string CompanyId { get; set; }

        #endregion Properties
    }

    public class IRS941XListQueryHandler : QueryHandler<IRS941XListQuery, List<IRS941XListModel>>
    {
        #region Constructors

        public IRS941XListQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        #endregion Constructors

        #region Methods

        public override List<IRS941XListModel> Handle(IRS941XListQuery query)
        {
            var fullCompanyId = _session.GetStringId<Company>(query.CompanyId);

            // The index's CompanyInformation_Id field holds the company reference here. The wait
            // gives the index up to five minutes to include the last write, so a freshly saved
            // form is listed.
            return _session
                .Query<IRS941XListIndex.Result, IRS941XListIndex>().Customize(x => x.WaitForNonStaleResultsAsOfLastWrite(TimeSpan.FromMinutes(5)))
                .Where(x => x.CompanyInformation_Id == fullCompanyId)
                .OrderBy(x => x.Year).ThenBy(x => x.Quarter).ThenBy(x => x.CreatedOn)
                .Select(x => new IRS941XListModel
                {
                    Id = x.Id,
                    Quarter = x.Quarter,
                    Year = x.Year,
                    AmendedId = x.AmendedDocumentId,
                    Submitted = x.Submitted
                })
                .ToList();
        }

        #endregion Methods

        #region Fields

        private readonly IDocumentSession _session;

        #endregion Fields
    }
}
