/*
 * Computes FICA as social security plus Medicare plus Medicare plus, rounded to the application's
 * configured number of decimals.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Utils.Extensions;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollCalculateFICASagaHandler : SagaHandler<PayrollCalculateFICASaga, decimal>
    {
        public override decimal Handle(PayrollCalculateFICASaga saga)
        {
            // For example, 62.00 + 14.50 + 0 = 76.50, which is then rounded to NumberRoundDecimals
            // places.
            var value = saga.SocialSecurity + saga.Medicare + saga.MedicarePlus;

            var result = value.RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
            return result;

        }
    }

	public class PayrollCalculateFICASaga : ISaga
	{
        public Application Application { get; set; }
		public decimal SocialSecurity { get; set; }
		public decimal Medicare { get; set; }
        public decimal MedicarePlus { get; set; }
	}
}
