using System.Security.Cryptography; 

namespace RalmeVia.Utils.Hashing
{
    public enum HashType
    {
        MD5,
        RIPEMD160,
        SHA1,
        SHA256,
        SHA384,
        SHA512
    };
}
