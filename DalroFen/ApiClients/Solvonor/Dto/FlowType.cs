/*
 * Enumerates three flow kinds: preorder, early check-in and NFC-tag fast food.
 */
namespace DalroFen.ApiClients.Solvonor.Dto
{
	public enum FlowType
	{
		Preorder,
		EarlyCheckin,
		NfcTagsFastFood
	}
}
