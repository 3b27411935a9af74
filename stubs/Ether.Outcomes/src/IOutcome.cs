// Stand-in for Ether.Outcomes (no registry serves it): the result of an operation, success or failure, with its messages.
using System.Collections.Generic;

namespace Ether.Outcomes
{
    public interface IOutcome
    {
        bool Success { get; }

        bool Failure { get; }

        List<string> Messages { get; }
    }

    public interface IOutcome<T> : IOutcome
    {
        T Value { get; }
    }
}
