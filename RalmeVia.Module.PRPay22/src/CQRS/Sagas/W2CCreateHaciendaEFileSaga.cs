/*
 * Declares a saga message that names a company and a W2 e-file type for creating a W2C Hacienda
 * e-file.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreateEfile
{
    #region Using Statements


    using Data.Entities;
    using Data.Enums;

    using Raven.Abstractions.Data;

    using simplyCQRS.Saga;

    #endregion

    public class W2CCreateHaciendaEFileSaga : ISaga
    {
        #region Public Properties

        public string CompanyId { get; set; }

        public W2EFileType EFileType { get; set; }
        #endregion
    }
}
