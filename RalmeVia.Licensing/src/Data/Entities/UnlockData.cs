/*
 * Holds one optional date, UnlockedUntil, which ApplicationData resets on some status changes.
 */
using System;

namespace RalmeVia.Licensing.Data.Entities
{
    public class UnlockData
    {
        public DateTime? UnlockedUntil { get; set; }
    }
}
