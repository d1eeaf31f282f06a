/*
 * Shows the preorder confirmation and preorder-created windows on a UI dispatcher and builds their
 * view models from order data. Each dialog runs through TryShowWindow. TryShowWindow starts the
 * dispatcher, runs the window code on it synchronously, and turns any exception into a log entry
 * and a default result. The confirmation view model merges repeated plain products into one line
 * and lists items that have modifiers separately, with their size and modifiers.
 */
using System;
using System.Linq;
using System.Windows;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Helpers;
using DalroFen.Repositories;
using RendaRa.UI;
using RendaRa.UI.ViewModels;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;

namespace DalroFen.Services
{
    public sealed class UiService : IUiService, IDisposable
    {
        private readonly IOrdersRepository _ordersRepository;
        /// <summary>
        /// Unlike the other services, this has no default logger, so it must be set before any
        /// dialog runs, because TryShowWindow logs on every call.
        /// </summary>
        public ILog Log { private get; set; }

        public UiService(IOrdersRepository ordersRepository)
        {
            _ordersRepository = ordersRepository;
        }

        public PreorderDialogResult ShowPreorderDialog(OrderCreateData request)
        {
            return TryShowWindow(() =>
            {
                var vm = ConvertToViewModel(request);
                if (request.DeliveryAddress != null)
                {
                    vm.Title = RendaRa.UI.Properties.Resources.Delivery;
                }
                var window = new PluginWindow(vm, "Confirm preorder", e =>
                {
                    Log.Error(e.Message, e);
                });
                window.ShowDialog();

                return ToDialogResult(vm);
            });
        }

        internal static PreorderDialogResult ToDialogResult(PreorderConfirmationViewModel vm)
        {
            // Only Confirmed equal to true gives Accepted; both false and null give Refused.
            return new PreorderDialogResult
            {
                ApprovementStatus = vm.Confirmed == true ? PreorderApprovementStatus.Accepted : PreorderApprovementStatus.Refused,
                RefusedProducts = vm.RefusedProducts.Select(x => x.ExternalId).ToArray(),
                RefusedModifiers = vm.RefusedModifiers.Select(x => x.ExternalId).ToArray()
            };
        }

        public bool ShowPreorderCreatedDialog(PreorderCreatedMessage message)
        {
            return TryShowWindow(() =>
            {
                var window = new PluginWindow(ConvertToViewModel(message), "Preorder created", e =>
                {
                    Log.Error(e.Message, e);
                });

                // ShowDialog returns bool?, so only true yields true; if the window code throws,
                // the default(bool) result is false.
                return window.ShowDialog() == true;
            });
        }

        public void PlayNotificationSound()
        {
            try
            {
                // Plays a 440 Hz tone for 2000 ms. Console.Beep blocks the caller for that time,
                // and any failure is only logged.
                Console.Beep(440, 2000);
            }
            catch (Exception e)
            {
                Log.Error("Failed to play preorder notification sound", e);
            }
        }

        public void Dispose()
        {
            // Shuts the dispatcher down only when the helper reports it initialized, so disposing
            // without a prior dialog does nothing.
            if (UiDispatcherHelper.Initialized)
            {
                UiDispatcherHelper.ShutdownUiDispatcher();
            }
        }

        private T TryShowWindow<T>(Func<T> func)
        {
            // Runs on every dialog; Dispatcher.Invoke then blocks the caller until the window code
            // finishes, including the whole modal ShowDialog.
            UiDispatcherHelper.InitializeUiDispatcher();
            return Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    Log.Info("TryShowWindow started");
                    var result = func();
                    Log.Info("TryShowWindow completed");
                    return result;
                }
                catch (Exception e)
                {
                    Log.Error("ShowWindow error", e);
                    // When the window code throws, callers get null for the confirmation result
                    // and false for the created dialog.
                    return default(T);
                }
            });
        }

        internal PreorderConfirmationViewModel ConvertToViewModel(OrderCreateData request)
        {
            var vm = new PreorderConfirmationViewModel
            {
                OrderType = ConvertToOrderType(request),
                ClientName = request.GuestInfo?.Name ?? RendaRa.UI.Properties.Resources.NoName,
                Payments = RendaRa.UI.Properties.Resources.SolvonorPaid,
                PickupTime = request.PickupTimeMessage
            };
            // A delivery without a pickup message shows "?" instead of an empty time.
            if (string.IsNullOrEmpty(vm.PickupTime) && request.DeliveryAddress != null)
            {
                vm.PickupTime = "?";
            }

            foreach (var item in request.Items)
            {
                var product = _ordersRepository.GetProductById(item.ExternalId);
                var viewModel = ConvertToViewModel(product, item.Amount);
                // Items with modifiers always get their own line; only modifier-free items are
                // merged below.
                if (item.Modifiers?.Length > 0)
                {
                    var sizeModifier = item.GetSizeModifier(product);
                    if (sizeModifier != null)
                    {
                        var size = _ordersRepository.GetProductSizeById(sizeModifier.ExternalId);
                        viewModel.Name = $"{viewModel.Name} ({size.Name})";
                    }
                    vm.Items.Add(viewModel);
                    // Lists only the modifiers returned for this product, each looked up as a
                    // product and shown with its own amount.
                    var itemsForProduct = item.GetModifiersForBraratroProduct(product);
                    foreach (var modifier in itemsForProduct)
                    {
                        var braratroProduct = _ordersRepository.GetProductById(modifier.ExternalId);
                        viewModel.Modifiers.Add(ConvertToViewModel(braratroProduct, modifier.Amount));
                    }
                }
                else
                {
                    // Merges into the first line with the same product ID, which can be a line
                    // added with modifiers; counts 1 and 2, for example, give one line of 3.
                    var existingItem = vm.Items.FirstOrDefault(x => x.ExternalId == viewModel.ExternalId);
                    if (existingItem == null)
                    {
                        vm.Items.Add(viewModel);
                    }
                    else
                    {
                        existingItem.Count += viewModel.Count;
                    }
                }
            }

            return vm;
        }

        private PreorderItemViewModel ConvertToOrderType(OrderCreateData request)
        {
            // Delivery takes precedence over serving type; without a delivery address, DineIn
            // picks its own title and anything else shows as takeaway.
            var title = RendaRa.UI.Properties.Resources.Takeaway;
            if (request.DeliveryAddress != null)
            {
                title = RendaRa.UI.Properties.Resources.Delivery;
            }
            else if (request.ServingType == ServingType.DineIn)
            {
                title = RendaRa.UI.Properties.Resources.DineIn;
            }
            // Returns a non-product line with an empty ID, zero count and price, and the title
            // upper-cased.
            return new PreorderItemViewModel
            {
                ExternalId = Guid.Empty,
                Count = 0,
                Name = title.ToUpper(),
                Price = 0,
                IsProduct = false
            };
        }

        private PreorderItemViewModel ConvertToViewModel(IProduct braratroProduct, decimal amount)
        {
            return new PreorderItemViewModel
            {
                ExternalId = braratroProduct.Id,
                Count = amount,
                Name = braratroProduct.Name,
                Price = braratroProduct.Price,
            };
        }

        private static PreorderCreatedViewModel ConvertToViewModel(PreorderCreatedMessage message)
        {
            // Comments longer than 300 characters are cut to their first 300 plus "...", so a
            // 350-character comment shows as 303 characters. CreationTime is converted to local
            // time, and a null stays null.
            return new PreorderCreatedViewModel
            {
                IsPaid = message.IsPaid,
                Name = message.Name,
                Comment = message.Comment?.Length > 300 ? $"{message.Comment.Substring(0, 300)}..." : message.Comment,
                IsTakeaway = message.IsTakeaway,
                OrderNumber = message.OrderNumber,
                OrderExternalId = message.OrderExternalId,
                GuestsAmount = message.GuestsAmount,
                Phone = message.Phone,
                PickupMessage = message.PickupMessage,
                CreationTime = message.CreationTime?.LocalDateTime,
                DeliveryAddress = message.DeliveryAddress
            };
        }
    }
}
