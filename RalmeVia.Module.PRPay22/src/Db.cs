/*
 * Gives `IDatabaseConfig` the database name by reading it from a new module `Config` built in the
 * constructor.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22
{
    public class Db : IDatabaseConfig
    {
        private readonly Config _config;

        public Db()
        {
            _config = new Config();
        }

        public string Database
        {
            get
            {
                return _config.Database;
            }
        }
    }
}
