/*
 * Decides whether the unemployment and disability step must run for a company and quarter. It
 * returns true when the stored record has positive unemployment wages but fewer than two details,
 * when either last-modified lookup is missing, or when payroll changed after the record; otherwise
 * it returns false.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
	#region Using Statements

	using global::RalmeVia.Module.PRPay22.CQRS.Queries;
	using global::RalmeVia.Module.PRPay22.Data.Entities;
	using global::RalmeVia.Module.PRPay22.Data.Indexes;

	using simplyCQRS;
	using simplyCQRS.Saga;

	#endregion

	public class UnemploymentAndDisabilityExecutionRequiredSagaHandler : SagaHandler<UnemploymentAndDisabilityExecutionRequiredSaga, bool>
	{
		#region Public Methods and Operators

		public override bool Handle(UnemploymentAndDisabilityExecutionRequiredSaga saga)
		{
			var unemploymentAndDisability = Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery { CompanyId = saga.CompanyId, Quarter = saga.Quarter });
			if(unemploymentAndDisability != null 
				&& unemploymentAndDisability.TotalWagesPaidUnemployment > decimal.Zero
				&& unemploymentAndDisability.Details.Count < 2)
			{
				return true;
			}

			var payrollLastModified = Bus.Query<Payroll_Search.Result>(new PayrollLastModifiedQuery { CompanyId = saga.CompanyId });
			var unemploymentLastModified = Bus.Query<UnemploymentAndDisabilityIndex.Result>(new UnemploymentAndDisabilityLastModifiedQuery { CompanyId = saga.CompanyId, Quarter = saga.Quarter });
			// Example: if payroll was modified later than the quarter's record, the record is out
			// of date, so the result is true.
			if (payrollLastModified == null || unemploymentLastModified == null || payrollLastModified.LastModified > unemploymentLastModified.LastModified)
				return true;

			return false;
		}

		#endregion
	}
}
