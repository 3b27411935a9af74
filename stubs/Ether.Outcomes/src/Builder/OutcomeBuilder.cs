// Stand-in for Ether.Outcomes (no registry serves it): the outcomes Outcomes builds; their public
// properties are what goes out as JSON (Success, Failure, Messages, and Value when typed).
using System.Collections.Generic;

namespace Ether.Outcomes.Builder
{
    internal class OutcomeBuilder : IFailureOutcomeBuilder
    {
        public OutcomeBuilder(bool success)
        {
            Success = success;
        }

        public bool Success { get; }

        public bool Failure => !Success;

        public List<string> Messages { get; } = new List<string>();

        public IFailureOutcomeBuilder WithMessage(string message)
        {
            Messages.Add(message);
            return this;
        }

        public IFailureOutcomeBuilder WithMessage(string format, params object[] args)
        {
            Messages.Add(string.Format(format, args));
            return this;
        }

        public IFailureOutcomeBuilder FromOutcome(IOutcome outcome)
        {
            Messages.AddRange(outcome.Messages);
            return this;
        }
    }

    internal class OutcomeBuilder<T> : IFailureOutcomeBuilder<T>
    {
        public OutcomeBuilder(bool success, T value)
        {
            Success = success;
            Value = value;
        }

        public bool Success { get; }

        public bool Failure => !Success;

        public List<string> Messages { get; } = new List<string>();

        public T Value { get; }

        public IFailureOutcomeBuilder<T> WithMessage(string message)
        {
            Messages.Add(message);
            return this;
        }

        public IFailureOutcomeBuilder<T> WithMessage(string format, params object[] args)
        {
            Messages.Add(string.Format(format, args));
            return this;
        }

        public IFailureOutcomeBuilder<T> FromOutcome(IOutcome outcome)
        {
            Messages.AddRange(outcome.Messages);
            return this;
        }
    }
}
