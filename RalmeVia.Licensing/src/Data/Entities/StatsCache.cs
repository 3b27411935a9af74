/*
 * Holds one stats object from the server models in its Data property.
 */
using BrataLorServer.Models.V1.Entities;

namespace RalmeVia.Licensing.Data.Entities
{
    public class StatsCache
    {
        public PrPayStats Data { get; set; }
    }
}
