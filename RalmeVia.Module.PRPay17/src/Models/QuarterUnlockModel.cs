/*
 * Carries only a Reason string, which is null until the caller sets it.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class QuarterUnlockModel
    {
        public string Reason { get; set; }

        public QuarterUnlockModel()
        {
        }
    }
}
