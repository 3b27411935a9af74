/*
 * Builds a physical Address from fields 6 to 10 of a split text-import record and joins fields 6
 * and 7 into Street with no separator.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class PhysicalAddressTextImporterResolver : ValueResolver<string[], Address> {
        protected override Address ResolveCore(string[] source) {
            return new Address {
                Street = source.Length >= 8 ? source[6] + source[7] : string.Empty,
                City = source.Length >= 9 ? source[8] : string.Empty,
                State = source.Length >= 10 ? source[9] : string.Empty,
                Zip = source.Length >= 11 ? source[10] : string.Empty
            };
        }
    }
}
