/*
 * Builds a physical address from a split import line, fields 6 to 10.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class PhysicalAddressTextImporterResolver : ValueResolver<string[], Address>
    {        
        protected override Address ResolveCore(string[] source)
        {
            // The street joins fields 6 and 7 with no separator, so "12 Main St" and "Apt 4" give
            // "12 Main StApt 4"; without field 7 the street is empty even when field 6 exists.
            return new Address
            {
                Street = source.Length >= 8 ? source[6] + source[7] : string.Empty,
                City = source.Length >= 9 ? source[8] : string.Empty,
                State = source.Length >= 10 ? source[9] : string.Empty,
                Zip = source.Length >= 11 ? source[10] : string.Empty
                
            };
        }
    }
}
