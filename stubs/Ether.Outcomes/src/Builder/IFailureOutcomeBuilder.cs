// Stand-in for Ether.Outcomes (no registry serves it): a failed outcome that gathers messages as it is built.
namespace Ether.Outcomes.Builder
{
    public interface IFailureOutcomeBuilder : IOutcome
    {
        IFailureOutcomeBuilder WithMessage(string message);

        IFailureOutcomeBuilder WithMessage(string format, params object[] args);

        /// <summary>
        /// Adds the messages of another outcome.
        /// </summary>
        IFailureOutcomeBuilder FromOutcome(IOutcome outcome);
    }

    public interface IFailureOutcomeBuilder<T> : IOutcome<T>
    {
        IFailureOutcomeBuilder<T> WithMessage(string message);

        IFailureOutcomeBuilder<T> WithMessage(string format, params object[] args);

        /// <summary>
        /// Adds the messages of another outcome.
        /// </summary>
        IFailureOutcomeBuilder<T> FromOutcome(IOutcome outcome);
    }
}
