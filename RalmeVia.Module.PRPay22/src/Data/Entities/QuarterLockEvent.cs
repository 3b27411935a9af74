/*
 * Records one lock-related event on a company's quarter: its type, the reason, and the user,
 * computer, account and email involved.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class QuarterLockEvent : RavenEntity
    {
        public QuarterLockEvent()
        {
        }

        public QuarterLockEventType EventType { get; set; }
        public string Reason { get; set; }
        public string Username { get; set; }
        public string Computer { get; set; }
        public string AccountNumber { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Only a quarter number is kept, with no year beside it.
        /// </summary>
        public int Quarter { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
    }
}
