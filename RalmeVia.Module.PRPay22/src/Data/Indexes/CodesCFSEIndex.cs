/*
 * Builds a RavenDB index over CodesCFSE documents on their Code field, so queries can filter or
 * look up by code.
 */
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class CodesCFSEIndex : AbstractIndexCreationTask<CodesCFSE>
    {
        public CodesCFSEIndex()
        {
            Map = codesCFSE => from c in codesCFSE
                               select new
                               {
                                   c.Code
                               };
        }
    }
}
