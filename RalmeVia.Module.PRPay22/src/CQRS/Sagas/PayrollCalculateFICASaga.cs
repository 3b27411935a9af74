/*
 * Adds the social security, Medicare and Medicare Plus amounts already computed elsewhere and
 * rounds the sum to the application's configured number of decimals. Application is read only for
 * that setting, but it must be non-null.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class PayrollCalculateFICASaga : ISaga
    {
	    public Application Application { get; set; }
	    public decimal SocialSecurity { get; set; }
	    public decimal Medicare { get; set; }
	    public decimal MedicarePlus { get; set; }
    }

    public class PayrollCalculateFICASagaHandler : SagaHandler<PayrollCalculateFICASaga, decimal>
    {
	    public override decimal Handle(PayrollCalculateFICASaga saga)
	    {
		    return (saga.SocialSecurity + saga.Medicare + saga.MedicarePlus).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
	    }
    }
}
