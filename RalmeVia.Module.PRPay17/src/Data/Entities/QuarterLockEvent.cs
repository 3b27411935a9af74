/*
 * Records one lock event for a company's quarter: its type, the reason, who triggered it, and from
 * which computer and account. No year is stored with the quarter.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class QuarterLockEvent : RavenEntity
    {
        public QuarterLockEventType EventType { get; set; }
        public string Reason { get; set; }
        public string Username { get; set; }
        public string Computer { get; set; }
        public string AccountNumber { get; set; }
        public string Email { get; set; }
        public int Quarter { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
    }
}
