/*
 * Language choice sent with license requests; English is zero and therefore the default.
 */
namespace BrataLorServer.Models.V1.Enums
{
    public enum Language
    {
        English,
        Spanish
    }
}
