/*
 * Builds a RavenDB map/reduce index over Payment documents. The map keeps only payments whose
 * InformativeTypeId is I480_7E and projects their company, contractor, pay date and the six
 * AmountPaid lines plus total. The reduce groups these by company, contractor and exact PayDate
 * and sums each line.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
	public class Payment_4807EYearSumationReducer : AbstractIndexCreationTask<Payment, Payment_4807EYearSumationReducer.Result>
	{
		public Payment_4807EYearSumationReducer()
		{
    		Map = payments => from p in payments

							  where p.InformativeTypeId == InformativeType.I480_7E

							  select new { p.CompanyId, p.ContractorId, p.PayDate, p.InformativeTypeId, ((I480_7E)p.Informative).AmountPaid.Line1, ((I480_7E)p.Informative).AmountPaid.Line2, ((I480_7E)p.Informative).AmountPaid.Line3, ((I480_7E)p.Informative).AmountPaid.Line4, ((I480_7E)p.Informative).AmountPaid.Line5, ((I480_7E)p.Informative).AmountPaid.Line6, ((I480_7E)p.Informative).AmountPaid.Total };

			// Reduce output keeps the map's shape, since RavenDB may feed reduced entries back
			// into Reduce. PayDate and InformativeTypeId are shared by each group, so Last()
			// returns that value. For example, two entries with Line1 of 100 and 50 reduce to
			// Line1 150.
			Reduce = results => from r in results
								group r by new { r.CompanyId, r.ContractorId, r.PayDate } into g
								select new
									{
										g.Key.CompanyId,
										g.Key.ContractorId,
										PayDate = g.Select(x => x.PayDate).Last(),
										InformativeTypeId = g.Select(x => x.InformativeTypeId).Last(),
										Line1 = g.Sum(a => a.Line1),
										Line2 = g.Sum(a => a.Line2),
										Line3 = g.Sum(a => a.Line3),
										Line4 = g.Sum(a => a.Line4),
										Line5 = g.Sum(a => a.Line5),
										Line6 = g.Sum(a => a.Line6),
										Total = g.Sum(a => a.Total),
									};
		}

	    /// <summary>
	    /// Property names must match the anonymous objects in Map and Reduce for RavenDB to bind
	    /// query results.
	    /// </summary>
	    public class Result 
		{
			public string CompanyId { get; set; }
			public string ContractorId { get; set; }
			public DateTime PayDate { get; set; }
			public InformativeType InformativeTypeId { get; set; }
			public decimal Line1 { get; set; }
			public decimal Line2 { get; set; }
			public decimal Line3 { get; set; }
			public decimal Line4 { get; set; }
			public decimal Line5 { get; set; }
			public decimal Line6 { get; set; }
			public decimal Total { get; set; }
	    }
	}
}
