// Stand-in for Ether.Outcomes (no registry serves it): the entry points that build outcomes.
using Ether.Outcomes.Builder;

namespace Ether.Outcomes
{
    public static class Outcomes
    {
        public static IOutcome Success()
        {
            return new OutcomeBuilder(true);
        }

        public static IOutcome<T> Success<T>(T value)
        {
            return new OutcomeBuilder<T>(true, value);
        }

        public static IFailureOutcomeBuilder Failure()
        {
            return new OutcomeBuilder(false);
        }

        public static IFailureOutcomeBuilder<T> Failure<T>()
        {
            return new OutcomeBuilder<T>(false, default(T));
        }
    }
}
