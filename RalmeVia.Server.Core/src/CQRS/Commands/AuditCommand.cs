/*
 * Records an audit entry for an application message. The handler finds the owner of a running
 * explorer.exe process through WMI and uses it as the signed-in user, then builds an Audit with
 * the machine name. It stores and saves the Audit through the injected RavenDB session. Any
 * failure is logged and swallowed, so an audit never throws back to the sender.
 */
using System;
using System.Management;
using RalmeVia.Server.Core.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;
using NLog;

namespace RalmeVia.Server.Core.CQRS.Commands
{
    public class AuditCommand : ICommand
    {
        public string Message { get; set; }

        public string Application { get; set; }
    }

    public class AuditCommandHandler : CommandHandler<AuditCommand>
    {
        private readonly IDocumentSession _session;
        private readonly Logger _logger = LogManager.GetLogger("Server");

        public AuditCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(AuditCommand command)
        {
            try
            {
                var query = new ObjectQuery("SELECT * FROM Win32_Process");
                var searcher = new ManagementObjectSearcher(query);
                var user = string.Empty;

                // Every process is scanned. If several explorer.exe processes exist, the owner of
                // the last one wins, and if none exists User stays the empty string.
                foreach (var process in searcher.Get())
                {
                    var managementObject = process as ManagementObject;
                    if (managementObject != null && managementObject["ExecutablePath"] != null && System.IO.Path.GetFileName(managementObject["ExecutablePath"].ToString()).ToLower() == "explorer.exe")
                    {
                        var argList = new object[2];
                        // WMI GetOwner fills its out parameters into the array, user name first
                        // and domain second, so only index 0 is read.
                        managementObject.InvokeMethod("GetOwner", argList);
                        user = argList[0].ToString();
                    }
                }

                var audit = new Audit
                {
                    Application = command.Application,
                    Message = command.Message,
                    Computer = Environment.MachineName,
                    User = user
                };

                _session.Store(audit);
                _session.SaveChanges();
            }
            catch (Exception exc)
            {
                _logger.Error(string.Format("Exception was thrown while trying to audit the following message: {0}.", command.Message), exc);
            }
        }
    }
}
