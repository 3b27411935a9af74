using System.Linq;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Transformers
{
    /// <summary>
    /// An unemployment and disability return as the last-modified query reads it: its id, company,
    /// quarter and when the document was last stored.
    /// </summary>
    public class UnemploymentAndDisabilityLastModifiedTransformer : AbstractTransformerCreationTask<UnemploymentAndDisabilityIndex.Result>
    {
        public UnemploymentAndDisabilityLastModifiedTransformer()
        {
            TransformResults = forms => from f in forms
                                        select new { f.Id, f.CompanyId, f.Quarter, f.LastModified };
        }
    }
}
