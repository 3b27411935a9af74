/*
 * Collects RavenJArray data for employees, payrolls and contractors next to a company holder,
 * which the constructor creates so Companies starts non-null.
 */
using Raven.Json.Linq;

namespace RalmeVia.Module.PRPay22.Import {
  public class ImportRavenData {

    public ImportRavenData() {
      Companies = new ExistingRavenCompanies();
    }

    public ExistingRavenCompanies Companies { get; set; }
    public RavenJArray            Employees { get; set; }
    public RavenJArray            Payrolls  { get; set; }
    public RavenJArray            Contractors  { get; set; }
  }
}
