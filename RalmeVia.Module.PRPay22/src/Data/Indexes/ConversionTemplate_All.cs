/*
 * Defines a RavenDB index over conversion template documents that maps only each document's Id, so
 * all templates can be queried.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
  public class ConversionTemplate_All : AbstractIndexCreationTask<ConversionTemplate>
  {
    public ConversionTemplate_All()
    {
      Map = templates => from t in templates
                         select new { t.Id };
    }
  }
}
