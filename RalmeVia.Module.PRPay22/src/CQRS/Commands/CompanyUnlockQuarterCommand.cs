/*
 * Declares the command naming a company and a quarter to unlock. It also holds the handler for
 * CompanyLockQuarterCommand, which sets the chosen quarter's lock flag to true on the loaded
 * company and then stores and commits it at once.
 */
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class CompanyUnlockQuarterCommand : ICommand
    {
        public string CompanyId { get; set; }
        public int Quarter { get; set; }
    }

    public class CompanyLockQuarterCommandHandler : CommandHandler<CompanyLockQuarterCommand>
    {
        private readonly IDocumentSession _session;

        public CompanyLockQuarterCommandHandler(IDocumentSession session)
        {
            // The per-session request limit is lifted to Int32.MaxValue so that long-lived use of
            // this session does not hit the client's default cap.
            session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
            _session = session;
        }

        public override void Handle(CompanyLockQuarterCommand command)
        {
            var companyId = _session.GetStringId<Company>(command.CompanyId);
            var company = _session.Load<Company>(companyId);

            // Quarter = 3 sets IsQuarter3Locked to true. Any value outside 1 to 4 matches no case,
            // so the company is re-saved with its flags unchanged.
            switch (command.Quarter)
            {
                case 1:
                    company.QuarterlyLockStatus.IsQuarter1Locked = true;
                    break;
                case 2:
                    company.QuarterlyLockStatus.IsQuarter2Locked = true;
                    break;
                case 3:
                    company.QuarterlyLockStatus.IsQuarter3Locked = true;
                    break;
                case 4:
                    company.QuarterlyLockStatus.IsQuarter4Locked = true;
                    break;
            }

            _session.Store(company);
            _session.SaveChanges();
        }

    }
}
