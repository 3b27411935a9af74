using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using AutoMapper;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// Registers the maps of every mapping piece on the static Mapper; Config.SetDependencies
        /// calls Set(null) once at start-up. A piece that throws does not keep the pieces after it
        /// from registering their maps: every piece runs, then the failure is rethrown (several come
        /// back together in an AggregateException). A piece that replaces the whole configuration
        /// (Mapper.Initialize) must come first, or it would drop the maps of the pieces before it.
        /// </summary>
        /// <param name="configuration">Not read: every piece registers on the static Mapper.</param>
        public static void Set(IConfiguration configuration)
        {
            var pieces = new Action[]
            {
                DefineMappings,
                IRS940Mapping.Config,
                TemplatePreviewMap,
                TextExportMap,
                StateCompanyInfoMap,
                PaymentImportExportMapping.Config,
                PaymentImportExportMapping.ConfigTextLayouts,
                PayrollYearSummationMap,
                W2ReportFormsMap,
                W2Mapping.ConfigReports,
                W2Mapping.ConfigBirthDates,
                PayrollPaymentMap,
                TextImportMap,
                InformativeMapping.Config
            };

            var errors = new List<Exception>();
            foreach (var piece in pieces)
            {
                try
                {
                    piece();
                }
                catch (Exception ex)
                {
                    errors.Add(ex);
                }
            }

            if (errors.Count == 1)
                ExceptionDispatchInfo.Capture(errors[0]).Throw();
            if (errors.Count > 1)
                throw new AggregateException("Mapping pieces failed.", errors);
        }
    }
}
