/*
 * Holds the state of a saga that creates a W2 e-file: company, e-file type and resubmit number,
 * all publicly settable.
 */
using System;
using RalmeVia.Module.PRPay23.CQRS.Commands.W2.CreateEFile;
using RalmeVia.Module.PRPay23.Data.Enums;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay23.CQRS.Sagas.W2.CreateEfile
{
    public class W2CreateEFileSaga : ISaga
    {
        public String CompanyId { get; set; }
        public W2EFileType EFileType { get; set; }

        public String ResubmitNumber { get; set; }

        /// <summary>
        /// Leaves CompanyId and ResubmitNumber null and EFileType at its enum default until they
        /// are set.
        /// </summary>
        public W2CreateEFileSaga()
        {
        }
    }
}
