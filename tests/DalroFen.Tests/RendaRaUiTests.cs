/*
 * Unit tests for the preorder view models and the UI resources. They cover confirm and discard
 * rules with nested and linked modifiers, the item list and sum, the text summary of a created
 * preorder, and the resource strings.
 */
using System;
using System.Linq;
using RendaRa.UI.Properties;
using RendaRa.UI.ViewModels;
using Xunit;

namespace DalroFen.Tests
{
    public class PreorderConfirmationViewModelTests
    {
        private readonly PreorderItemViewModel soup = new PreorderItemViewModel { Name = "Суп", Count = 2, Price = 100 };
        private readonly PreorderItemViewModel cream = new PreorderItemViewModel { Name = "Сметана", Count = 2, Price = 15 };
        private readonly PreorderItemViewModel tea = new PreorderItemViewModel { Name = "Чай", Count = 1, Price = 50 };
        private readonly PreorderItemViewModel lemon = new PreorderItemViewModel { Name = "Лимон", Count = 1, Price = 10 };
        private readonly PreorderConfirmationViewModel vm;

        /// <summary>
        /// `cream` is nested in `soup.Modifiers`, while `lemon` sits in the flat item list and
        /// points to `tea` through `MainProduct`. The order-type row is not a product.
        /// </summary>
        public PreorderConfirmationViewModelTests()
        {
            // модификатор бывает в списке блюда (сметана) и в общем списке со ссылкой на блюдо (лимон)
            soup.Modifiers.Add(cream);
            lemon.MainProduct = tea;
            vm = new PreorderConfirmationViewModel
            {
                OrderType = new PreorderItemViewModel { Name = "С СОБОЙ", Count = 0, IsProduct = false },
                Items = { soup, tea, lemon }
            };
        }

        [Fact]
        public void Accept_needs_every_item_available_and_refuse_needs_one_not_available()
        {
            // Confirm is allowed only while every item is available, discard only once some item
            // is not. `Confirmed` stays null until one of the commands runs.
            Assert.True(vm.ConfirmCommand.CanExecute(null));
            Assert.False(vm.DiscardCommand.CanExecute(null));
            Assert.Null(vm.Confirmed);
            vm.ConfirmCommand.Execute(null);
            Assert.True(vm.Confirmed);

            lemon.IsAvailable = false;
            Assert.False(vm.CanConfirm);
            Assert.True(vm.CanDiscard);
            vm.DiscardCommand.Execute(null);
            Assert.False(vm.Confirmed);
        }

        [Fact]
        public void Items_are_listed_with_their_modifiers_and_summed_with_them()
        {
            // The order-type row comes first, and each dish is followed by its nested modifiers.
            // `lemon` keeps its own place after `tea`.
            Assert.Equal(new[] { "С СОБОЙ", "Суп", "Сметана", "Чай", "Лимон" }, vm.OrderedItems.Select(x => x.Name));
            // 200 + 30 + 50 + 10 = 290; modifiers add count times price, and the order-type row
            // adds nothing.
            Assert.Equal(2 * 100 + 2 * 15 + 50 + 10, vm.FullSum);
            // Adding `cream` to `soup.Modifiers` sets its `MainProduct` to `soup`.
            Assert.Same(soup, cream.MainProduct);
        }

        [Fact]
        public void Refused_items_are_those_marked_not_available()
        {
            Assert.Empty(vm.RefusedProducts);
            Assert.Empty(vm.RefusedModifiers);

            tea.IsAvailable = false;
            cream.IsAvailable = false;
            // в отказанные продукты попадает всё недоступное, в отказанные модификаторы - модификаторы блюд
            Assert.Equal(new[] { cream, tea }, vm.RefusedProducts);
            Assert.Equal(new[] { cream }, vm.RefusedModifiers);
        }
    }

    public class PreorderCreatedViewModelTests
    {
        /// <summary>
        /// Every line, including the last, ends with `Environment.NewLine`, matching `ToString`.
        /// </summary>
        private static string Lines(params string[] lines) => string.Join(Environment.NewLine, lines) + Environment.NewLine;

        [Fact]
        public void Summary_of_a_delivery_and_of_a_takeaway_preorder()
        {
            // With `IsTakeaway` set and a delivery address given, the header reads as delivery.
            // `IsPaid` is not set here, yet the summary reports it as paid.
            var delivery = new PreorderCreatedViewModel
            {
                OrderNumber = "17", Name = "Анна", Phone = "+7 900 000-00-00", GuestsAmount = 2,
                IsTakeaway = true, DeliveryAddress = "ул. Ленина, 1", Comment = "Позвонить"
            };
            Assert.Equal(Lines("ДОСТАВКА (оплачен)", "№ 17", "Гость: Анна", "Телефон: +7 900 000-00-00",
                "Количество гостей: 2", "Адрес доставки: ул. Ленина, 1", "", "Комментарий:", "Позвонить"), delivery.ToString());

            // Without an address, the header is the preorder one and the pickup message is
            // printed. `GuestsAmount` is unset but printed as 1, and the takeaway flag shows as a
            // yes line.
            var takeaway = new PreorderCreatedViewModel { IsPaid = false, Name = "Борис", PickupMessage = "к 12:30", IsTakeaway = true };
            Assert.Equal(Lines("ПРЕДЗАКАЗ (не оплачен)", "Гость: Борис", "Когда гость приедет: к 12:30",
                "Количество гостей: 1", "С собой: Да"), takeaway.ToString());
        }
    }

    public class ResourcesTests
    {
        [Fact]
        public void Every_text_comes_from_the_resx()
        {
            // Reads every static string property of `Resources` by reflection, and each must be
            // non-empty. The property name becomes the failure message.
            var texts = typeof(Resources).GetProperties().Where(p => p.PropertyType == typeof(string));
            Assert.All(texts, p => Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name));
            Assert.Equal("Принять", Resources.Accept);
            Assert.Equal("Извините, срок оплаты предзаказа истек: прошло более 15 мин.", string.Format(Resources.PreorderTimeoutMessage, 15));
            // Expected values are formatted with the same patterns under the current culture, so
            // the decimal separator does not affect the comparison.
            Assert.Equal(string.Format("{0:0.00} руб.", 12.5m), string.Format(Resources.CurrencyFormat, 12.5m));
            Assert.Equal(string.Format("{0:0,0} шт.", 2m), string.Format(Resources.AmountFormat, 2m));
        }
    }
}
