/*
 * Lists every IRS940 filing of one company from IRS940XListIndex, newest first, as list models for
 * display. The handler reads the index's Result rows and maps each one to an IRS940XListModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS940;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS940XListQuery : IQuery
    {
        #region Properties

        public string CompanyId { get; set; }

        #endregion Properties
    }

    public class IRS940XListQueryHandler : QueryHandler<IRS940XListQuery, List<IRS940XListModel>>
    {
        #region Constructors

        public IRS940XListQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        #endregion Constructors

        #region Methods

        public override List<IRS940XListModel> Handle(IRS940XListQuery query)
        {
            var fullCompanyId = _session.GetStringId<Company>(query.CompanyId);

            // The query waits up to five minutes for the index to catch up with the session's last
            // write, so a return saved just before this call still appears. The index's AmendedBy
            // field is what fills the model's AmendedId.
            return _session
            .Query<IRS940XListIndex.Result, IRS940XListIndex>().Customize(x => x.WaitForNonStaleResultsAsOfLastWrite(TimeSpan.FromMinutes(5)))
            .Where(x => x.CompanyId == fullCompanyId)
            .OrderByDescending(x => x.CreatedOn)
            .Select(x => new IRS940XListModel
            {
                Id = x.Id,
                Year = x.Year,
                AmendedId = x.AmendedBy,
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
