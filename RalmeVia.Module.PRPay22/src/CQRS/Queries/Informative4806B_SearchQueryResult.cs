namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    #region Referencias

    using System.Collections.Generic;
    using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
    #endregion

    /// <summary>
    /// Holds one page of 480.6B returns together with the total matching count and how many were
    /// skipped before this page.
    /// </summary>
    public class Informative4806B_SearchQueryResult
        : IInformativeSearchQueryResult<Informative4806B>
    {
        /// <summary>
        /// Número total de documentos existentes na db
        /// </summary>
        public int Total { get; set; }

        /// <summary>
        /// Número de documentos não seleccionados nesta query
        /// </summary>
        public int Skipped { get; set; }

        /// <summary>
        /// Coleção de documentos 
        /// </summary>
        public List<Informative4806B> Informative480 { get; set; }
    }
}
