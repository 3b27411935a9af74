/*
 * View data holding the list of modules, each described by a ModuleModel.
 */
using System.Collections.Generic;

namespace RalmeVia.Server.Core.Models
{
    public class AppModel
    {
        public List<ModuleModel> Modules { get; set; }
    }
}
