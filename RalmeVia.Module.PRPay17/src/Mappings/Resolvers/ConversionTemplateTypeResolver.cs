/*
 * Turns a template model's Type string into the ConversionTemplateType enum value with the same
 * name during mapping.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using System;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class ConversionTemplateTypeResolver : ValueResolver<TemplateModel, ConversionTemplateType> {

        protected override ConversionTemplateType ResolveCore(TemplateModel source) {

            // Enum.Parse here is case-sensitive and throws on null, empty or unknown names.
            return (ConversionTemplateType)Enum.Parse(typeof(ConversionTemplateType), source.Type);
        }
    }
}
