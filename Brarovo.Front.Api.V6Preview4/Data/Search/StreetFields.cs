/*
 * Bit flags for the street fields a search covers; All equals 3.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Search
{
    using System;

    [Flags]
    public enum StreetFields
    {
        Name = 1 << 0,
        ExternalId = 1 << 1,
        All = Name | ExternalId,
    }
}
