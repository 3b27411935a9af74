/*
 * Names the forms to delete: the company, the informative type held in Form, and the list of
 * document ids.
 */
using RalmeVia.Module.PRPay22.Data.Enums;
using simplyCQRS.Command;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class InformativesDeleteFormsCommand : ICommand
    {
        public string CompanyId { get; set; }
        public InformativeType Form { get; set; }
        public List<string> Ids { get; set; }
    }
}
