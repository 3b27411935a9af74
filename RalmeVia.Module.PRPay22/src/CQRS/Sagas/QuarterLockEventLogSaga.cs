/*
 * Describes one quarter lock event to be logged: the company, quarter number, event type and the
 * reason given.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
  public class QuarterLockEventLogSaga : ISaga
  {
    public string CompanyId { get; set; }
    public string Reason { get; set; }
    public int Quarter { get; set; }
    public QuarterLockEventType Type { get; set; }
  }
}
