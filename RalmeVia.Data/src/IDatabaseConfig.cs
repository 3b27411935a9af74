/*
 * Supplies a database name as a single read-only string property.
 */
namespace RalmeVia.Data
{
    public interface IDatabaseConfig
    {
        string Database { get; }
    }
}
