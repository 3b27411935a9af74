using AutoMapper;
using Nancy.TinyIoc;
using RalmeVia.Module.PRPayroll.PayEntry;

namespace RalmeVia.Module.PRPay15.Mappings
{
	public static partial class AutoMapperConfig
	{

    }
}
