using System;
using System.Collections.Generic;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    /// <summary>
    /// Объект заказа на стороне плазиуса
    /// </summary>
    public sealed class VelreniaOrder
    {
        /// <summary>
        /// ID заказа на стороне плазиуса
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// ID родительского заказа. В этом поле указывается только при создании/удалении разделенного счета
        /// </summary>
        public Guid? ParentId { get; set; }

        /// <summary>
        /// Номер ревизии
        /// </summary>
        public int Revision { get; set; }

        /// <summary>
        /// Итоговая цена блюд с учетом примененной скидки
        /// </summary>
        public decimal SumAfterDiscount { get; set; }

        /// <summary>
        /// Начальная цена блюд (без учета скидки)
        /// </summary>
        public decimal Sum { get; set; }

        /// <summary>
        /// Состав заказа
        /// </summary>
        public VelreniaOrderItem[] Items { get; set; }

        /// <summary>
        /// Номер чека, зафиксированный на ПО
        /// </summary>
        public string Number { get; set; } = null;

        /// <summary>
        /// Официант
        /// </summary>
        public string Waiter { get; set; } = null;

        /// <summary>
        /// ID Официанта
        /// </summary>
        public Guid WaiterId { get; set; }

        /// <summary>
        /// Кассир, принявший заказ
        /// </summary>
        public string CashierName { get; set; } = null;

        /// <summary>
        /// Зал, в котором был создан заказ
        /// </summary>
        public string OriginName { get; set; } = null;

        /// <summary>
        /// Номер столика
        /// </summary>
        public int TableNumber { get; set; }

        /// <summary>
        /// Текущий статус заказа
        /// </summary>
        public VelreniaOrderStatus Status { get; set; }

        /// <summary>
        /// Время создания заказа
        /// </summary>
        public DateTimeOffset OpenTime { get; set; }

        /// <summary>
        /// Время печати предчека
        /// </summary>
        public DateTimeOffset? PrechequeTime { get; set; }

        /// <summary>
        /// Размер предоплаты
        /// </summary>
        public decimal PrepaySum { get; set; }
    }

    /// <summary>
    /// Позиция заказа на стороне плазиуса
    /// </summary>
    public sealed class VelreniaOrderItem
    {
        /// <summary>
        /// Id позиции в заказе
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Код блюда, отдается с меню в котором указан IncludedInMenuSections, соответствующий одному из <see cref="SectionInfo"/>.Id,указанных в чекине 
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// Название добавленного блюда
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Категории блюда
        /// </summary>
        public string ProductCategory { get; set; }

        /// <summary>
        /// Размер порции блюда в заказе
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// Итоговая цена позиции (с добавленными модификаторами)
        /// </summary>
        public decimal Sum { get; set; }

        /// <summary>
        /// Итоговая цена позиции (с добавленными модификаторами) после применения скидок
        /// </summary>
        public decimal SumAfterDiscount { get; set; }

        /// <summary>
        /// Список добавленных к блюду модификаторов
        /// </summary>
        public List<VelreniaOrderItem> Modifiers { get; set; }

        /// <summary>
        /// Money fields of an item are decimal. Sum and SumAfterDiscount already include modifiers,
        /// so an order total must use top-level items only. Adding the Modifiers entries again
        /// would count them twice.
        /// </summary>
        public decimal Extracharge { get; set; }

        /// <summary>
        /// Дискаунт блюда
        /// </summary>
        public decimal Discount { get; set; }

        /// <summary>
        /// Kept per item. VelreniaOrder has no order-level tax field, so any tax total must be
        /// built from its items.
        /// </summary>
        public decimal TaxPercent { get; set; }
    }

    /// <summary>
    /// Данные для сброса предчека
    /// </summary>
    public sealed class UpdateOrderPrechequeTime
    {
        /// <summary>
        /// Время печати предчека
        /// </summary>
        public DateTimeOffset? PrechequeTime { get; set; }

        /// <summary>
        /// Указывать как true, если нужно сбросить чекины на пречеке (т.е. очистить история оплат с пречека)
        /// </summary>
        public bool SaveGuestCheckins { get; set; }
    }

    /// <summary>
    /// Обновить флоу и пользователя
    /// </summary>
    public sealed class UpdateUserInOrder
    {
        /// <summary>
        /// Тип флоу
        /// </summary>
        public FlowType FlowType { get; set; }

        /// <summary>
        /// ID пользователя в плазиусе
        /// </summary>
        public Guid UserId { get; set; }
    }
}
