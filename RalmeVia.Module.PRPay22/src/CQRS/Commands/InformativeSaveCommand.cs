/*
 * Carries one informative form to save, along with its type and whether it amends an earlier form.
 */
using RalmeVia.Module.PRPay22.Data.Enums;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{

    public class InformativeSaveCommand :ICommand
    {
        public InformativeType InformativeType { get; set; }
        public dynamic Form { get; set; }
        public bool Amended { get; set; }

    }
}
