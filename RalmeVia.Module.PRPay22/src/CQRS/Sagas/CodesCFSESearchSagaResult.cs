/*
 * Holds a CFSE code search result: the ordered records in the CodesCFSE property, which starts as
 * an empty list, and a Total count.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class CodesCFSESearchSagaResult : List<CodesCFSE>
    {
        public CodesCFSESearchSagaResult()
        {
            CodesCFSE = new List<CodesCFSE>();
        }

        public List<CodesCFSE> CodesCFSE { get; set; }
        public int Total { get; set; }
    }
}
