/*
 * Enumerates the two item kinds: a single product or a product group.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace DalroFen.ApiClients.Solvonor.Dto
{
	public enum ItemType
	{
		Product,
		ProductGroup
	}
}
