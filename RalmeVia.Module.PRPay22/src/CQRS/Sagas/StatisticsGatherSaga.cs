using Raven.Client;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
  /// <summary>
  /// Carries the application name and two document stores: DocumentStore and RalmeViaDocumentStore.
  /// </summary>
  public class StatisticsGatherSaga : ISaga
  {
    public string Application { get; set; }
    public IDocumentStore DocumentStore { get; set; }

    public IDocumentStore RalmeViaDocumentStore { get; set; }
  }
}
