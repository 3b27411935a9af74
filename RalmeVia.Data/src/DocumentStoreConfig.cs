/*
 * Pairs a module's configuration with the document store serving its database.
 */
using RalmeVia.Config;
using Raven.Client;

namespace RalmeVia.Data
{
    public class DocumentStoreConfig
    {
        public ModuleConfig Config { get; set; }
        public IDocumentStore Store { get; set; }
    }
}
