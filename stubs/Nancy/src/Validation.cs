// Stand-in for Nancy 1.x with its FluentValidation adapter (no registry serves them): validates a
// model with the FluentValidation validators found by scanning, built from the request container.
using System.Collections.Generic;
using FluentValidation;
using Nancy.Bootstrapper;

namespace Nancy.Validation
{
    public class ModelValidationResult
    {
        public ModelValidationResult(IDictionary<string, IList<string>> errors)
        {
            Errors = errors;
        }

        /// <summary>The error messages by property name.</summary>
        public IDictionary<string, IList<string>> Errors { get; private set; }

        public bool IsValid
        {
            get { return Errors.Count == 0; }
        }
    }

    public static class ModuleExtensions
    {
        /// <summary>A model with no validator is valid.</summary>
        public static ModelValidationResult Validate<T>(this NancyModule module, T instance)
        {
            var errors = new Dictionary<string, IList<string>>();

            foreach (var type in AppDomainAssemblyTypeScanner.TypesOf<IValidator<T>>())
            {
                var validator = (IValidator<T>)module.Context.Container.Resolve(type);
                foreach (var failure in validator.Validate(instance).Errors)
                {
                    IList<string> messages;
                    if (!errors.TryGetValue(failure.PropertyName, out messages))
                    {
                        errors[failure.PropertyName] = messages = new List<string>();
                    }

                    messages.Add(failure.ErrorMessage);
                }
            }

            return new ModelValidationResult(errors);
        }
    }
}
