// Stand-in for simplyCQRS (no registry serves it): what Bus.Send throws when a command handler fails.
using System;
using simplyCQRS.Command;

namespace simplyCQRS
{
    public class CommandExecutionException : Exception
    {
        public CommandExecutionException(ICommand command, Exception innerException)
            : base(string.Format("Command {0} failed: {1}", command.GetType().Name, innerException.Message), innerException)
        {
        }
    }
}
