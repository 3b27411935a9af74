/*
 * Defines the request message for a 480.6G PDF run, which names the company to print for and the
 * print options to apply.
 */
using ICSharpCode.SharpZipLib.Zip;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay19.Data.Entities.W2;
using RalmeVia.Module.PRPay19.Infrastructure.Helpers;
using RalmeVia.Module.PRPay19.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay19.PdfMappings;
using RalmeVia.Utils.Exceptions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay19.Mappings;
using RalmeVia.Module.PRPay19.Infrastructure.Utils;
using RalmeVia.Module.PRPay19.CQRS.Queries;
using RalmeVia.Module.PRPay19.Data.Entities;
using RalmeVia.Module.PRPay19.Models.I480;
using RalmeVia.Module.PRPay19.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay19.CQRS.Sagas
{
    public class I480_6GCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        /// <summary>
        /// Carries the preview, reprint, document-type, address-page and confirmation-number
        /// choices that the PDF handlers read.
        /// </summary>
        public InformativesPrintModel PrintOptions { get; set; }
    }
}
