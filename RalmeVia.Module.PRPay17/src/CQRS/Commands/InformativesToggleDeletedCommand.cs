/*
 * Toggles informative returns of one form between deleted and regular for a company. Handle
 * resolves the company key and switches on Form to call ToggleDelete with the concrete return
 * class; other Form values do nothing. ToggleDelete loads the listed ids and skips missing
 * documents and those of other companies. It removes any return that has no e-file confirmation
 * number outright. For a filed return, it stores a new copy that flips the deleted state and
 * leaves the filed original in place. One SaveChanges commits all deletes and new copies together.
 */
using System.Collections.Generic;
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay17.CQRS.Commands
{
    public class InformativesToggleDeletedCommand : ICommand
    {
        public string CompanyId { get; set; }
        public InformativeType Form { get; set; }
        public List<string> Ids { get; set; }
    }

    public class InformativesToggleDeletedCommandHandler : CommandHandler<InformativesToggleDeletedCommand>
    {
        private readonly IDocumentSession _session;

        public InformativesToggleDeletedCommandHandler(IDocumentSession session)
        {
            _session = session;

            // The per-session request cap is lifted to int.MaxValue, so this session never throws
            // for reaching it.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override void Handle(InformativesToggleDeletedCommand command)
        {
            var companyKey = _session.GetStringId<Company>(command.CompanyId);

            switch (command.Form)
            {
                case InformativeType.I480_6A:
                    ToggleDelete<Informative4806A>(command.Ids, companyKey);
                    break;
                case InformativeType.I480_6B:
                    ToggleDelete<Informative4806B>(command.Ids, companyKey);
                    break;
                case InformativeType.I480_6C:
                    ToggleDelete<Informative4806C>(command.Ids, companyKey);
                    break;
                case InformativeType.I480_6D:
                    ToggleDelete<Informative4806D>(command.Ids, companyKey);
                    break;
                case InformativeType.I480_7:
                    ToggleDelete<Informative4807>(command.Ids, companyKey);
                    break;
                case InformativeType.I480_7A:
                    ToggleDelete<Informative4807A>(command.Ids, companyKey);
                    break;
                case InformativeType.I480_7B:
                    ToggleDelete<Informative4807B>(command.Ids, companyKey);
                    break;
                case InformativeType.I480_7C:
                    ToggleDelete<Informative4807C>(command.Ids, companyKey);
                    break;
                case InformativeType.I480_7D:
                    ToggleDelete<Informative4807D>(command.Ids, companyKey);
                    break;
            }
        }

        private void ToggleDelete<T>(List<string> collection, string companyId) where T : InformativeReturnBase
        {
            var items = _session.Load<T>(collection);
            foreach (var item in items)
            {
                if (item == null || item.CompanyId != companyId)
                {
                    continue;
                }

                // A return that was never e-filed is simply removed. A filed return is kept as the
                // record, and a copy carries the change.
                if (string.IsNullOrEmpty(item.EFileConfirmationNumber))
                {
                    _session.Delete(item);
                }
                else
                {
                    var deletedInformative = item.Copy();

                    // A null Id makes Store assign a new key, so the copy becomes a separate
                    // document instead of overwriting the original.
                    deletedInformative.Id = null;
                    // The copy starts without a confirmation number, so it is not yet filed.
                    deletedInformative.EFileConfirmationNumber = "";
                    deletedInformative.DocumentType = deletedInformative.ManuallyDeleted || deletedInformative.DocumentType == DocumentType.Deleted ? DocumentType.Regular : DocumentType.Deleted;
                    // This condition reads DocumentType after the line above reassigned it. As a
                    // result, SerialNumber is copied in every case except a return that was
                    // already Deleted but not ManuallyDeleted, which keeps its
                    // OriginalSerialNumber.
                    deletedInformative.OriginalSerialNumber = (deletedInformative.ManuallyDeleted || deletedInformative.DocumentType == DocumentType.Deleted) ? deletedInformative.SerialNumber : deletedInformative.OriginalSerialNumber;
                    deletedInformative.ManuallyDeleted = !deletedInformative.ManuallyDeleted;
                    deletedInformative.CreatedOn = DateTime.Now;

                    _session.Store(deletedInformative);
                }
            }

            _session.SaveChanges();
        }
    }
}
