/*
 * A RavenDB map index over Application documents, letting queries filter or sort on product, year
 * and computer id.
 */
using Raven.Client.Indexes;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Data.Indexes {
    public class ApplicationByProductIndex : AbstractIndexCreationTask<Application> {

        public ApplicationByProductIndex() {
            // Each Application yields one index entry holding just these three fields.
            Map = apps => from a in apps                          
                          select new {
                            Product = a.Product,
                            Year = a.Year,
                            ComputerId = a.ComputerId ?? null
                          };     
        }
        
    }
    
}
