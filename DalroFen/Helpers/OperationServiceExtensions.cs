/*
 * Deletes an order by first removing the modifiers of printed or newly added product items, then
 * all printed items, then the order itself, with one set of credentials.
 */
using System.Linq;

using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.Extensions;
using DalroFen.Services;

namespace DalroFen.Helpers
{
	public static class OperationServiceExtensions
	{
		public static void DeleteOrder(this IOperationService operationService, IOrder order, IAuthService authService, IRemovalType removalType = null)
		{
			// Without a removal type the first active one is used; First throws if none are
			// active.
			removalType = removalType ?? operationService.GetActiveRemovalTypes().First();
			var options = WriteoffOptions.WithoutWriteoff(removalType);
			ICredentials credentials = authService.GetCredentials();
			foreach (var orderItem in order.Items)
			{
				if (orderItem.PrintTime.HasValue || orderItem.Status == OrderItemStatus.Added)
				{
					if (orderItem is IOrderProductItem productItem)
					{
						// Modifiers already marked deleted are skipped, and a null modifier list
						// counts as empty.
						foreach (var modifier in productItem.AssignedModifiers?.Where(m => !m.Deleted) ?? Enumerable.Empty<IOrderModifierItem>())
						{
							operationService.DeletePrintedOrderModifierItem("Solvonor", options, order, productItem, modifier, credentials);
						}
					}
				}
			}
			operationService.DeletePrintedOrderItems("Solvonor", options, order, (from i in order.Items where i.PrintTime.HasValue select i).ToArray(), credentials);
			operationService.DeleteOrder(credentials, order);
		}
	}
}
