// Taken from 016's CQRS/Queries/W2SearchQuery.cs, whose W2SearchQuery is built from 017's W2EFileConfirmationNumbersQuery.cs.
using simplyCQRS.Query;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models;
using Raven.Client;
using Raven.Client.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2SearchQueryResult
    {
        public IList<W2> W2S { get; set; }

        public int Total { get; set; }

        public int Skipped { get; set; }
    }
}
