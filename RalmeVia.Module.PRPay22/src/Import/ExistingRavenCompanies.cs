/*
 * Holds a list of company validation entries and a raw RavenJArray, with Existings created as an
 * empty list instead of null.
 */
using System.Collections.Generic;
using Raven.Json.Linq;

namespace RalmeVia.Module.PRPay22.Import {
  public class ExistingRavenCompanies {
    public ExistingRavenCompanies() {
      Existings = new List<ImportValidateCompany>();
    }

    public List<ImportValidateCompany> Existings          { get; set;}
    public RavenJArray                 Data               { get; set; }
  }
}
