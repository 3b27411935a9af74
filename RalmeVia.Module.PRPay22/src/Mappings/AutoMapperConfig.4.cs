using AutoMapper;
using RalmeVia.Module.PRPay22;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
    }
}
