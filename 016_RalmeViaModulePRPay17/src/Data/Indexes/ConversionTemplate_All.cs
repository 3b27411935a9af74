using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay17.Data.Indexes
{
  /// <summary>
  /// Maps only Id so every template is listed without filtering.
  /// </summary>
  public class ConversionTemplate_All : AbstractIndexCreationTask<ConversionTemplate>
  {
    public ConversionTemplate_All()
    {
      Map = templates => from t in templates
                         select new { t.Id };
    }
  }
}
