/*
 * Lists the six order commands, from creating and dividing to deleting, paying and setting guest
 * contacts.
 */
namespace DalroFen.ApiClients.Solvonor.Dto
{
	public enum OrderCommandType
	{
		CreateOrder, CreateSubOrder, DivideOrder, DeleteOrder, PayOrder, SetGuestContactsForOrder
	}
}
