using DalroFen.Contracts.Payments;
using System;
using System.Collections.Generic;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    /// <summary>
    /// IsPaid and ShowSuccessNotification start as true and PersonsCount as 1. A sender that omits
    /// them gets these values, not false or 0. AutoClose is the only flag that starts false.
    /// </summary>
    public sealed class OrderCreateData
    {
        // Новый id
        public Guid Id { get; set; }

        // Цена заказа без скидок
        public decimal FullPrice { get; set; }

        // Цена заказа со скидками до расчета заказа
        public decimal StartPrice { get; set; }

        // Цена заказа со скидками после расчета заказа
        public decimal FinalPrice { get; set; }

        // Данные пользователя
        public GuestInfo GuestInfo { get; set; }

        // Id столика, за которым сидят гости. Может быть null (заказ навынос)
        public Guid? TableId { get; set; }

        // Нужно ли подтверждение администратором (для путешествий).
        public bool NeedConfirmation { get; set; }

        // Нужно ли печатать чек из плазиуса (для braratro мы печатаем чек на своей стороне, а для Poster - нет)
        public bool PrintPrecheque { get; set; }

        // Состав заказа
        public OrderItem[] Items { get; set; }

        // Время, надо прийти за заказом
        public string PickupTimeMessage { get; set; }

        // Комментарий для ресторана
        public string Description { get; set; }

        // Адрес доставки
        public DeliveryAddres DeliveryAddress { get; set; }

        // Тип подачи заказа
        public ServingType? ServingType { get; set; }

        // Комментарий к заказу
        public string Comment { get; set; }

        // Количество гостей
        public int PersonsCount { get; set; } = 1;

        // Таймаут на принятие заказа с экрана на стороне ПО (используется при чекините на braratroTransport).
        public TimeSpan? Timeout { get; set; }

        // Флаг оплаты заказа. Должен использоваться только при доставке с оплатой наличными водителю и при самовывозе заказа. В остальных случаях должен быть true.
        public bool IsPaid { get; set; } = true;

        // Данные о скидках плугина
        public OrderDiscount Discounts { get; set; }

        // Данные оплат в плагине
        public List<PaymentItem> PaymentItems { get; set; }

        // Обработка заказа выполняется на braratro Служба доставки
        public bool AutoClose { get; set; } = false;

        // Выводим уведомление об успешной обработке
        public bool ShowSuccessNotification { get; set; } = true;
    }

    public sealed class GuestInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// Every field is printed as stored. A null value shows as nothing after its "=".
        /// </summary>
        public override string ToString()
        {
            return $"Id={Id}, Name={Name}, Phone={Phone}, Email={Email}";
        }
    }

    /// <summary>
    /// Modifiers holds further OrderItems, so an item can be a tree of any depth, as in the example
    /// below. The ParentGroupId rules apply at each level.
    /// </summary>
    public sealed class OrderItem
    {
        public Guid ExternalId { get; set; }
        public string ExternalCode { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Decimal, so fractional amounts can be sent. The nested modifier in the example below
        /// uses 2.0.
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// Группа модификаторов внутрии которой он указан.Общий поход на элементе <see cref="OrderItem"/> и группующем блюде : 
        /// 1) Если блюдо-основа заказа (<see cref="OrderCreateData"/>.Items = [Лепешка]), то <see cref="ParentGroupId"/> должен быть = null 
        /// 2) Если блюда-модификатора (<see cref="OrderItem"/>.Items = [Мясо]) или отдельно выбранное блюдо не относящиеся к группе, то <see cref="ParentGroupId"/> должен быть = null 
        /// 3) В остальных случаях - указывать <see cref="MenuGroup"/>.ID группирующего блюда 
        /// Пример заказа: 
        /// { 
        /// "id": "7e489bfe-c046-4dae-a2f3-50bb3d9a8484", 
        /// "items": [ 
        /// { 
        /// "externalId": "14fb5655-7166-43ec-befb-cfd24b64943a", 
        /// "amount": 1, 
        /// "modifiers": [ { "externalId": "b0291cc0-6698-4340-9b68-8d6ccfdf077d", 
        /// "modifiers": [ { "externalId": "da437bf5-b005-4313-9ca0-36b0c8edf684", "amount": 2.0 } ] 
        /// } ] 
        /// } 
        /// ] 
        /// }
        /// </summary>
        public Guid? ParentGroupId { get; set; }
        public OrderItem[] Modifiers { get; set; }
    }

    /// <summary>
    /// Only ToString is defined here. Every address part is an optional string.
    /// </summary>
    public sealed class  DeliveryAddres
    {
        public string Country { get; set; } = null;
        public string City { get; set; }
        public string Street { get; set; }
        public string Home { get; set; }
        public string Housing { get; set; }
        public string Apartment { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Plain doubles, so an unset coordinate reads as 0.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public override string ToString()
        {
            // Null or empty parts are skipped along with their prefix. An address with only City
            // and Street yields just those two parts.
            var sb = new System.Text.StringBuilder();
            if (!string.IsNullOrEmpty(Country))
                sb.AppendLine(Country + ", ");

            if (!string.IsNullOrEmpty(City))
                sb.AppendLine(City + ", ");

            if (!string.IsNullOrEmpty(Street))
                sb.AppendLine("ул." + Street + ", ");

            if (!string.IsNullOrEmpty(Home))
                sb.AppendLine("дом" + Home + ", ");

            if (!string.IsNullOrEmpty(Housing))
                sb.AppendLine("корп." + Housing + ", ");

            if (!string.IsNullOrEmpty(Apartment))
                sb.AppendLine("кв." + Apartment + ", ");

            return sb.ToString().TrimEnd(',', ' ');
        }
    }

}
