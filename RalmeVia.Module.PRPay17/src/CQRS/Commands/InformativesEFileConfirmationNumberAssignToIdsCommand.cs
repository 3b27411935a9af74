/*
 * Carries a company id, an e-file confirmation number, an informative form type and a list of
 * document ids, all as settable properties with no behaviour of their own.
 */
using System.Collections.Generic;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay17.CQRS.Commands
{
    public class InformativesEFileConfirmationNumberAssignToIdsCommand : ICommand
    {
        public string CompanyId { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public InformativeType Form { get; set; }
        /// <summary>
        /// Ids is not initialized here, so it stays null unless the sender assigns a list.
        /// </summary>
        public List<string> Ids { get; set; }
    }
}
