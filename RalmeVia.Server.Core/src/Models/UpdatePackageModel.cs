/*
 * Holds integer package ids alongside a list of update entries.
 */
using System.Collections.Generic;

namespace RalmeVia.Server.Core.Models
{
    public class UpdatePackageModel
    {
        public List<int> PackageIds { get; set; }

        public List<UpdateModel> Updates { get; set; }
    }
}
