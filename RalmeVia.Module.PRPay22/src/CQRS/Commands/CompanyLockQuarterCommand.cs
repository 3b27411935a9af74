/*
 * Declares the command naming a company and a quarter to lock. It also holds the handler for
 * CompanyUnlockQuarterCommand, which loads the company by its converted id, clears the lock flag
 * for the chosen quarter, and then stores and commits the company at once.
 */
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class CompanyLockQuarterCommand : ICommand
    {
        public string CompanyId { get; set; }
        public int Quarter { get; set; }
    }

    public class CompanyUnlockQuarterCommandHandler : CommandHandler<CompanyUnlockQuarterCommand>
    {
        private readonly IDocumentSession _session;

        public CompanyUnlockQuarterCommandHandler(IDocumentSession session)
        {
            // Raising the limit to Int32.MaxValue stops the session from throwing once it passes
            // its default per-session request count. The limit is set on the shared session before
            // it is kept.
            session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
            _session = session;
        }

        public override void Handle(CompanyUnlockQuarterCommand command)
        {
            var companyId = _session.GetStringId<Company>(command.CompanyId);
            // If no company has this id, Load returns null, and for quarters 1 to 4 the flag
            // assignment throws a NullReferenceException.
            var company = _session.Load<Company>(companyId);

            // Only values 1 to 4 change a flag. For example, Quarter = 2 clears IsQuarter2Locked,
            // while 0 or 5 leaves every flag as it was but still stores and saves the company.
            switch (command.Quarter)
            {
                case 1:
                    company.QuarterlyLockStatus.IsQuarter1Locked = false;
                    break;
                case 2:
                    company.QuarterlyLockStatus.IsQuarter2Locked = false;
                    break;
                case 3:
                    company.QuarterlyLockStatus.IsQuarter3Locked = false;
                    break;
                case 4:
                    company.QuarterlyLockStatus.IsQuarter4Locked = false;
                    break;
            }

            _session.Store(company);
            _session.SaveChanges();
        }

    }
}
