/*
 * Declares one parameterless Get method returning a string; Logger's constructor receives an
 * implementation.
 */
namespace RalmeVia.Logging
{
    public interface IComputerIdentifier
    {
        string Get();
    }
}
