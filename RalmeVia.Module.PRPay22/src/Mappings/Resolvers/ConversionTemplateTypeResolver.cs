/*
 * Turns the template model's Type string into the ConversionTemplateType member of the same name
 * for AutoMapper.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.Template;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class ConversionTemplateTypeResolver : ValueResolver<TemplateModel, ConversionTemplateType>
    {
        protected override ConversionTemplateType ResolveCore(TemplateModel source)
        {
            // Enum.Parse is case-sensitive here and throws on a null, empty or unknown name.
            return (ConversionTemplateType) System.Enum.Parse(typeof(ConversionTemplateType), source.Type);
        }
    }
}
