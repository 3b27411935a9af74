/*
 * Saves an informative form taken from the command. A form that already has an Id is loaded as its
 * concrete entity class, overwritten with the incoming values through AutoMapper, and saved. A
 * form without an Id is stored as a new document. When a new form is marked as amended, it is
 * stored inside a transaction scope, and then the earlier form it amends is patched so its
 * AmendedBy field holds the new form's Id.
 */
using System.Transactions;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Client;
using Raven.Abstractions.Data;
using simplyCQRS.Command;
using System;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class InformativeSaveCommandHandler : CommandHandler<InformativeSaveCommand>
    {
        private readonly IDocumentSession _session;

        public InformativeSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts the session's request cap so repeated loads and saves are not stopped by the
            // per-session limit.
            this._session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override void Handle(InformativeSaveCommand command)
        {
            // Form is dynamic, so Form.Id is resolved at run time. An Id that is null, empty or
            // only whitespace sends the form down the new-document path.
            if (!string.IsNullOrWhiteSpace(command.Form.Id))
            {
                // Picks the entity class to load so that mapping targets the stored document's own
                // type. A type not listed here saves nothing, and the method still returns.
                switch (command.InformativeType)
                {
                    case InformativeType.I480_6A:
                        Update<Informative4806A>(command);;break;
                    case InformativeType.I480_6B:
                        Update<Informative4806B>(command); break;
                    case InformativeType.I480_6C:
                        Update<Informative4806C>(command); break;
                    case InformativeType.I480_6D:
                        Update<Informative4806D>(command); break;
                    case InformativeType.I480_6G:
                        Update<Informative4806G>(command); break;
                    case InformativeType.I480_6SP:
                        Update<Informative4806SP>(command); break;
                    case InformativeType.I480_7:
                        Update<Informative4807>(command); break;
                    case InformativeType.I480_7A:
                        Update<Informative4807A>(command); break;
                    case InformativeType.I480_7B:
                        Update<Informative4807B>(command); break;
                    case InformativeType.I480_7C:
                        Update<Informative4807C>(command); break;
                    case InformativeType.I480_7D:
                        Update<Informative4807D>(command); break;
                    case InformativeType.I480_7E:
                        Update<Informative4807E>(command); break;
                    case InformativeType.I480_7F:
                        Update<Informative4807F>(command); break;
                    case InformativeType.I480_7G:
                        Update<Informative4807G>(command); break;
                }
                // Returning here keeps an existing form from also being stored again as a new
                // document below.
                return;
            }

            if (command.Amended)
            {
                using (var ts = new TransactionScope())
                {
                    // Writing the new form first ensures it exists before the earlier form is
                    // patched to point at its Id.
                    _session.Store(command.Form);
                    _session.SaveChanges();

                    // Form.Amends holds the id of the earlier form. The patch sets only its
                    // AmendedBy field and leaves the rest of that document unchanged.
                    _session.Advanced.DocumentStore.DatabaseCommands.Patch(command.Form.Amends, new[] { new PatchRequest { Type = PatchCommandType.Set, Name = "AmendedBy", Value = command.Form.Id } });
                    
                    // Without Complete, disposing the scope rolls back the transaction.
                    ts.Complete();
                }
            }
            else
            {
                _session.Store(command.Form);
                _session.SaveChanges();

            }
        }

        /// <summary>
        /// Loads the stored document by the incoming Id, copies the incoming form's values onto it,
        /// then stores and saves it. T must derive from InformativeReturnBase.
        /// </summary>
        private void Update<T>(InformativeSaveCommand command) where T : InformativeReturnBase
        {
            var form = _session.Load<T>(command.Form.Id);
            Mapper.Map(command.Form, form);
            _session.Store(form);
            _session.SaveChanges();
        }
    }
}
