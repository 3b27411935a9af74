/*
 * A RavenDB map index recording each Employee's SchemaVersion; the nested Result class types
 * queries over its entries.
 */
using Raven.Client.Indexes;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Data.Indexes {
    public class EmployeeSchemaVersion :AbstractIndexCreationTask<Employee, EmployeeSchemaVersion.Result> {
        public class Result {
            /// <summary>
            /// Nullable, so employees without a version are indexed as null.
            /// </summary>
            public int? SchemaVersion { get; set; }
            public bool HasSchemaField { get; set; }
        }
		
		public EmployeeSchemaVersion() {
			Map = employees => from e in employees
							 select new Result {
									SchemaVersion = e.SchemaVersion ?? null
							 };
		}
    }
}
