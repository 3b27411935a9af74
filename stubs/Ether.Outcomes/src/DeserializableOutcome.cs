// Stand-in for Ether.Outcomes (no registry serves it): an outcome read back from JSON ({"Success", "Failure", "Messages"[, "Value"]}).
using System.Collections.Generic;

namespace Ether.Outcomes
{
    public class DeserializableOutcome : IOutcome
    {
        public bool Success { get; set; }

        public bool Failure { get; set; }

        public List<string> Messages { get; set; } = new List<string>();
    }

    public class DeserializableOutcome<T> : DeserializableOutcome, IOutcome<T>
    {
        public T Value { get; set; }
    }
}
