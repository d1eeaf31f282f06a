using System;
using System.Collections.Generic;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Brd;
using Brarovo.Front.Api.V6Preview4.Data.JournalEvents;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Editors
{
	/// <summary>
	/// Every edit names the order, delivery order, client or reserve it acts on as an explicit
	/// argument. Overloads that add a Guid id let the caller choose the identity of the new item.
	/// Build an order from the top down. Start with CreateOrder or CreateDeliveryOrder, then call
	/// AddOrderGuest, because AddOrderProductItem, AddOrderServiceItem and AddOrderCompoundItem
	/// each need a guest. Components and modifiers come next, since each needs its parent item or
	/// compound item. Payments follow. Per the remarks, the order closes once its payment sums
	/// reach the order cost. An external payment added with isProcessed false keeps it open.
	/// Closing and saving go through ISessionManager.CloseOrder and SaveChanges, not this
	/// interface. Arguments marked NotNull must be supplied. A CanBeNull argument passed as null
	/// gets the behaviour its remarks describe; for example, CreateOrder then uses the current
	/// waiter, and ChangeDeliveryCourier removes the courier.
	/// </summary>
	public interface IEditSession
	{
		/// <summary>
		/// <para>ru: Создает событие журнала.</para>
		/// </summary>
		/// <param name="sender"> Отправитель (для внутренней классификации в braratro необходимо указывать имя вашего плагина или id (ключ реестра)). </param>
		/// <param name="severity"> Тип события. </param>
		/// <param name="eventType"> Суть события </param>
		/// <param name="dateTime"> Время события. Если не указывать - то берется текущее. </param>
		[NotNull]
		INewJournalEventStub CreateJournalEvent([NotNull] string sender, Severity severity, [NotNull] string eventType, DateTime? dateTime = null);

		/// <summary>
		/// <para>ru: Устанавливает атрибут для события журнала.</para>
		/// </summary>
		/// <param name="attributeName"> Имя атрибута. </param>
		/// <param name="value"> Значение атрибута. </param>
		/// <param name="journalEvent"> Событие журнала. (создается методом CreateJournalEvent) </param>
		void SetJournalEventAttribute([NotNull] string attributeName, [NotNull] string value, [NotNull] INewJournalEventStub journalEvent);

		/// <summary>
		/// <para>ru: Привязывает событие журнала к заказу.</para>
		/// </summary>
		/// <param name="order"> Заказ. </param>
		/// <param name="journalEvent"> Событие журнала. (создается методом CreateJournalEvent) </param>
		void AttachToJournalEvent([NotNull] IOrderStub order, [NotNull] INewJournalEventStub journalEvent);

		/// <summary>
		/// <para>ru: Создает заказ.</para>
		/// </summary>
		/// <param name="tables"> Список столов для заказа. </param>
		/// <param name="waiter"> Официант, на которого пробивается заказ. Если не указывать, то устанавливается текущий. </param>
		/// <remarks>
		/// <para>ru: После создания заказа необходимо добавить в него блюда методом <see cref="AddOrderProductItem(decimal, Api.V6Preview4.Data.Assortment.IProduct, IOrderStub, IOrderGuestItemStub, IProductSize, OrderItemCourse, decimal?)"/>.</para>
		/// <para>ru: Для закрытия заказа необходимо добавить систему платежа методом <see cref="AddPaymentItem"/>, закрыть заказ методом <see cref="ISessionManager.CloseOrder"/> и сохранить информацию в БД методом <see cref="ISessionManager.SaveChanges"/>.</para>
		/// </remarks>
		[NotNull]
		INewOrderStub CreateOrder([CanBeNull] IReadOnlyList<ITable> tables, [CanBeNull] IUser waiter = null);

		/// <summary>
		/// <para>ru: Создает заказ на доставку.</para>
		/// </summary>
		/// <param name="number"> Номер заказа (если не указан, то генерируется автоматически). </param>
		/// <param name="creationTime"> Время создания заказа. </param>
		/// <param name="phone"> Телефон. </param>
		/// <param name="address"> Адрес. </param>
		/// <param name="expectedDeliverTime"> Ожидаемое время доставки. </param>
		/// <param name="type"> Тип заказа. </param>
		/// <param name="client"> Гость. </param>
		/// <param name="deliveryOperator"> Оператор. </param>
		/// <param name="duration"> Длительность доставки (если не указывать, то доставка считается мгновенной, например самовывоз). </param>
		/// <remarks>
		/// <para>ru: После создания заказ необходимо добавить в него блюда методом <see cref="AddOrderProductItem(decimal, IProduct, IOrderStub, IOrderGuestItemStub, IProductSize, OrderItemCourse, decimal?)"/>.</para>
		/// <para>ru: Для закрытия заказа необходимо добавить систему платежа методом <see cref="AddPaymentItem"/>, закрыть заказ методом <see cref="ISessionManager.CloseOrder"/> и сохранить информацию в БД методом <see cref="ISessionManager.SaveChanges"/>.</para>
		/// <para>ru: Если duration равен null, то доставка завершается методом <see cref="SetDeliveryDelivered"/>, иначе методом <see cref="ChangeDeliveryActualDeliverTime"/>.</para>
		/// </remarks>
		[NotNull]
		INewDeliveryOrderStub CreateDeliveryOrder(int? number, DateTime creationTime, [NotNull] string phone, [CanBeNull] AddressDto address, DateTime expectedDeliverTime, [NotNull] IOrderType type, [NotNull] IClientStub client, [CanBeNull] IUser deliveryOperator, TimeSpan? duration = null);

		/// <summary>
		/// <para>ru: Создает заказ на доставку.</para>
		/// </summary>
		/// <param name="id"> ID заказа. </param>
		/// <param name="deliveryId"> ID доставки. </param>
		/// <param name="number"> Номер заказа (если не указан, то генерируется автоматически). </param>
		/// <param name="creationTime"> Время создания заказа. </param>
		/// <param name="phone"> Телефон. </param>
		/// <param name="address"> Адрес. </param>
		/// <param name="expectedDeliverTime"> Ожидаемое время доставки. </param>
		/// <param name="type"> Тип заказа. </param>
		/// <param name="client"> Гость. </param>
		/// <param name="deliveryOperator"> Оператор. </param>
		/// <param name="duration"> Длительность доставки (если не указывать, то доставка считается мгновенной, например самовывоз). </param>
		/// <remarks>
		/// <para>ru: После создания заказ необходимо добавить в него блюда методом <see cref="AddOrderProductItem(decimal, IProduct, IOrderStub, IOrderGuestItemStub, IProductSize, OrderItemCourse, decimal?)"/>.</para>
		/// <para>ru: Для закрытия заказа необходимо добавить систему платежа методом <see cref="AddPaymentItem"/>, закрыть заказ методом <see cref="ISessionManager.CloseOrder"/> и сохранить информацию в БД методом <see cref="ISessionManager.SaveChanges"/>.</para>
		/// <para>ru: Если duration равен null, то доставка завершается методом <see cref="SetDeliveryDelivered"/>, иначе методом <see cref="ChangeDeliveryActualDeliverTime"/>.</para>
		/// </remarks>
		[NotNull]
		INewDeliveryOrderStub CreateDeliveryOrder(Guid id, Guid deliveryId, int? number, DateTime creationTime, [NotNull] string phone, [CanBeNull] AddressDto address, DateTime expectedDeliverTime, [NotNull] IOrderType type, [NotNull] IClientStub client, [CanBeNull] IUser deliveryOperator, TimeSpan? duration = null);

		/// <summary>
		/// <para>ru: Изменяет хеш последних проверенных привязок типа оплат доставки.</para>
		/// </summary>
		/// <param name="lastVerifiedDeliveryRestrictionsHash"> Хеш последних проверенных привязок типа оплат доставки. </param>
		/// /// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliveryLastVerifiedRestrictionsHash([CanBeNull] string lastVerifiedDeliveryRestrictionsHash, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Устанавливает тип заказа.</para>
		/// </summary>
		/// <param name="type"> Тип заказа. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="IOrderStub.CreateOrLoad"/>) </param>
		void SetOrderType([NotNull] IOrderType type, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет время начисления баллов за заказ.</para>
		/// <para>en: Changes the Pricing Time of the Order.</para>
		/// <para>pl: Zmień czas wyceny seansu.</para>
		/// </summary>
		/// <param name="pricingTime"> <para>ru: Время начисления баллов.</para> <para>en: Time for Pricing the Order.</para> <para>pl: Czas wyceny zamówienia.</para> </param>
		/// <param name="order"> <para>ru: Заказ.</para> <para>en: Order.</para> <para>pl: Zamówienie.</para> </param>
		void ChangeOrderPricingTime(DateTime? pricingTime, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет купон КартаГостя 5 в заказе.</para>
		/// </summary>
		/// <param name="braratroCard5Coupon"> <para>ru: КупонКартаГостя 5.</para> </param>
		/// <param name="order"> <para>ru: Заказ.</para> </param>
		void ChangeOrderBraratroCard5Coupon([NotNull] string braratroCard5Coupon, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Создает гостя в заказе.</para>
		/// </summary>
		/// <param name="name"> Имя гостя (<see langword="null"/>/<see cref="string.Empty"/> - гость без имени). </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		[NotNull]
		INewOrderGuestItemStub AddOrderGuest([CanBeNull] string name, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Создает гостя в заказе.</para>
		/// </summary>
		/// <param name="id"> Id гостя, которого создаем. </param>
		/// <param name="name"> Имя гостя (<see langword="null"/>/<see cref="string.Empty"/> - гость без имени). </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		[NotNull]
		INewOrderGuestItemStub AddOrderGuest(Guid id, [CanBeNull] string name, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет количество ожидаемых гостей в заказе.</para>
		/// </summary>
		/// <param name="estimatedGuestsCount"> Количество ожидаемых гостей. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		void ChangeEstimatedOrderGuestsCount(int estimatedGuestsCount, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Добавляет блюдо в заказ.</para>
		/// </summary>
		/// <param name="amount"> Цена блюда. </param>
		/// <param name="product"> Блюдо. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="guest"> Гость, к которому привязывается блюдо. (создается методом <see cref="AddOrderGuest(string, IOrderStub)"/>) </param>
		/// <param name="size"> Размер блюда. </param>
		/// <param name="course"> Курс блюда. </param>
		/// <param name="predefinedPrice"> Бизнес-логика цены. (если не указывать, то цена будет определена системой) </param>
		[NotNull]
		INewOrderProductItemStub AddOrderProductItem(decimal amount, [NotNull] IProduct product, [NotNull] IOrderStub order, [NotNull] IOrderGuestItemStub guest, [CanBeNull] IProductSize size, [NotNull] OrderItemCourse course = OrderItemCourse.First, decimal? predefinedPrice = null);

		/// <summary>
		/// <para>ru: Добавляет блюдо в заказ.</para>
		/// </summary>
		/// <param name="id"> Id блюда. </param>
		/// <param name="amount"> Цена блюда. </param>
		/// <param name="product"> Блюдо. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="guest"> Гость, к которому привязывается блюдо. (создается методом <see cref="AddOrderGuest(string, IOrderStub)"/>) </param>
		/// <param name="size"> Размер блюда. </param>
		/// <param name="course"> Курс блюда. </param>
		/// <param name="predefinedPrice"> Бизнес-логика цены. (если не указывать, то цена будет определена системой) </param>
		[NotNull]
		INewOrderProductItemStub AddOrderProductItem(Guid id, decimal amount, [NotNull] IProduct product, [NotNull] IOrderStub order, [NotNull] IOrderGuestItemStub guest, [CanBeNull] IProductSize size, [NotNull] OrderItemCourse course = OrderItemCourse.First, decimal? predefinedPrice = null);

		/// <summary>
		/// <para>ru: Создает модификатор для блюда в заказе.</para>
		/// </summary>
		/// <param name="amount"> Количество модификатора. </param>
		/// <param name="modifier"> Модификатор. </param>
		/// <param name="parentGroup"> Группа модификаторов. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="productItem"> Блюдо. (создается методом <see cref="AddOrderProductItem(decimal, IProduct, IOrderStub, IOrderGuestItemStub, IProductSize, OrderItemCourse, decimal?)"/> или <see cref="IOrderProductItemStub.CreateOrLoad"/>) </param>
		/// <param name="predefinedPrice"> Бизнес-логика цены. (если не указывать, то цена будет определена системой) </param>
		[NotNull]
		INewOrderModifierItemStub AddOrderModifierItem(int amount, [NotNull] IProduct modifier, [CanBeNull] IProductGroup parentGroup, [NotNull] IOrderStub order, [NotNull] IOrderProductItemStub productItem, decimal? predefinedPrice = null);

		/// <summary>
		/// <para>ru: Создает модификатор для блюда-набора в заказе.</para>
		/// </summary>
		/// <param name="amount"> Количество модификатора. </param>
		/// <param name="modifier"> Модификатор. </param>
		/// <param name="parentGroup"> Группа модификаторов. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="compoundItem"> Блюдо-набор. (создается методом <see cref="AddOrderCompoundItem(IProduct, IOrderStub, IOrderGuestItemStub, IProductSize, OrderItemCourse)"/> или <see cref="IOrderCompoundItemStub.CreateOrLoad"/>) </param>
		/// <param name="predefinedPrice"> Бизнес-логика цены. (если не указывать, то цена будет определена системой) </param>
		[NotNull]
		INewOrderModifierItemStub AddOrderModifierItem(int amount, [NotNull] IProduct modifier, [CanBeNull] IProductGroup parentGroup, [NotNull] IOrderStub order, [NotNull] IOrderCompoundItemStub compoundItem, decimal? predefinedPrice = null);

		/// <summary>
		/// <para>ru: Создает модификатор для компонента блюда-набора в заказе.</para>
		/// </summary>
		/// <param name="amount"> Количество модификатора. </param>
		/// <param name="modifier"> Модификатор. </param>
		/// <param name="parentGroup"> Группа модификаторов. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="component"> Компонент блюда-набора. (создается методом <see cref="AddPrimaryComponent(IProduct, IOrderStub, IOrderCompoundItemStub, decimal?)"/> или <see cref="AddSecondaryComponent"/>) </param>
		/// <param name="predefinedPrice"> Бизнес-логика цены. (если не указывать, то цена будет определена системой) </param>
		[NotNull]
		INewOrderModifierItemStub AddOrderModifierItem(int amount, [NotNull] IProduct modifier, [CanBeNull] IProductGroup parentGroup, [NotNull] IOrderStub order, [NotNull] IOrderCompoundItemComponentStub component, decimal? predefinedPrice = null);

		/// <summary>
		/// <para>ru: Создает модификатор для блюда в заказе.</para>
		/// </summary>
		/// <param name="id"> Id модификатора. </param>
		/// <param name="amount"> Количество модификатора. </param>
		/// <param name="modifier"> Модификатор. </param>
		/// <param name="parentGroup"> Группа модификаторов. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="productItem"> Блюдо. (создается методом <see cref="AddOrderProductItem(decimal, IProduct, IOrderStub, IOrderGuestItemStub, IProductSize, OrderItemCourse, decimal?)"/> или <see cref="IOrderProductItemStub.CreateOrLoad"/>) </param>
		/// <param name="predefinedPrice"> Бизнес-логика цены. (если не указывать, то цена будет определена системой) </param>
		[NotNull]
		INewOrderModifierItemStub AddOrderModifierItem(Guid id, int amount, [NotNull] IProduct modifier, [CanBeNull] IProductGroup parentGroup, [NotNull] IOrderStub order, [NotNull] IOrderProductItemStub productItem, decimal? predefinedPrice = null);

		/// <summary>
		/// <para>ru: Создает модификатор для блюда-набора в заказе.</para>
		/// </summary>
		/// <param name="id"> Id модификатора. </param>
		/// <param name="amount"> Количество модификатора. </param>
		/// <param name="modifier"> Модификатор. </param>
		/// <param name="parentGroup"> Группа модификаторов. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="compoundItem"> Блюдо-набор. (создается методом <see cref="AddOrderCompoundItem(IProduct, IOrderStub, IOrderGuestItemStub, IProductSize, OrderItemCourse)"/> или <see cref="IOrderCompoundItemStub.CreateOrLoad"/>) </param>
		/// <param name="predefinedPrice"> Бизнес-логика цены (если не указывать, то цена будет определена системой). </param>
		[NotNull]
		INewOrderModifierItemStub AddOrderModifierItem(Guid id, int amount, [NotNull] IProduct modifier, [CanBeNull] IProductGroup parentGroup, [NotNull] IOrderStub order, [NotNull] IOrderCompoundItemStub compoundItem, decimal? predefinedPrice = null);

		/// <summary>
		/// <para>ru: Создает модификатор для компонента блюда-набора в заказе.</para>
		/// </summary>
		/// <param name="id"> Id модификатора. </param>
		/// <param name="amount"> Количество модификатора. </param>
		/// <param name="modifier"> Модификатор. </param>
		/// <param name="parentGroup"> Группа модификаторов. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="component"> Компонент блюда-набора. (создается методом <see cref="AddPrimaryComponent(Guid, IProduct, IOrderStub, IOrderCompoundItemStub, decimal?)"/> или <see cref="AddSecondaryComponent(Guid, IProduct, IOrderStub, IOrderCompoundItemStub, decimal?)"/>) </param>
		/// <param name="predefinedPrice"> Бизнес-логика цены. (если не указывать, то цена будет определена системой) </param>
		[NotNull]
		INewOrderModifierItemStub AddOrderModifierItem(Guid id, int amount, [NotNull] IProduct modifier, [CanBeNull] IProductGroup parentGroup, [NotNull] IOrderStub order, [NotNull] IOrderCompoundItemComponentStub component, decimal? predefinedPrice = null);

		/// <summary>
		/// <para>ru: Добавляет услугу в заказ.</para>
		/// </summary>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="guest"> Гость, к которому привязывается услуга. (создается методом <see cref="AddOrderGuest(string, IOrderStub)"/>) </param>
		[NotNull]
		INewOrderServiceItemStub AddOrderServiceItem([NotNull] IProduct service, [NotNull] IOrderStub order, [NotNull] IOrderGuestItemStub guest);

		/// <summary>
		/// <para>ru: Добавляет блюдо-набор в заказ.</para>
		/// </summary>
		/// <param name="product"> Блюдо-набор. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="guest"> Гость, к которому привязывается услуга. (создается методом <see cref="AddOrderGuest(string, IOrderStub)"/>) </param>
		/// <param name="size"> Размер блюда-набора. </param>
		/// <param name="course"> Курс блюда-набора. </param>
		[NotNull]
		INewOrderCompoundItemStub AddOrderCompoundItem([NotNull] IProduct product, [NotNull] IOrderStub order, [NotNull] IOrderGuestItemStub guest, [CanBeNull] IProductSize size, [NotNull] OrderItemCourse course = OrderItemCourse.First);

		/// <summary>
		/// <para>ru: Добавляет основной компонент блюда-набора в заказ.</para>
		/// </summary>
		/// <param name="product"> Компонент блюда-набора. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="compoundItem"> Блюдо-набор в который добавляется компонент. (создается методом <see cref="AddOrderCompoundItem(IProduct, IOrderStub, IOrderGuestItemStub, IProductSize, OrderItemCourse)"/> или <see cref="IOrderCompoundItemStub.CreateOrLoad"/>) </param>
		/// <param name="predefinedPrice"> Бизнес-логика цены. (если не указывать, то цена будет определена системой) </param>
		[NotNull]
		INewOrderCompoundItemComponentStub AddPrimaryComponent([NotNull] IProduct product, [NotNull] IOrderStub order, [NotNull] IOrderCompoundItemStub compoundItem, decimal? predefinedPrice = null);

		/// <summary>
		/// <para>ru: Добавляет дополнительный компонент блюда-набора в заказ.</para>
		/// </summary>
		/// <param name="product"> Компонент блюда-набора. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="compoundItem"> Блюдо-набор в который добавляется компонент. (создается методом <see cref="AddOrderCompoundItem(IProduct, IOrderStub, IOrderGuestItemStub, IProductSize, OrderItemCourse)"/> или <see cref="IOrderCompoundItemStub.CreateOrLoad"/>) </param>
		/// <param name="predefinedPrice"> Бизнес-логика цены. (если не указывать, то цена будет определена системой) </param>
		[NotNull]
		INewOrderCompoundItemComponentStub AddSecondaryComponent([NotNull] IProduct product, [NotNull] IOrderStub order, [NotNull] IOrderCompoundItemStub compoundItem, decimal? predefinedPrice = null);

		/// <summary>
		/// <para>ru: Добавляет блюдо-набор в заказ.</para>
		/// </summary>
		/// <param name="id"> Id блюда-набора. </param>
		/// <param name="product"> Блюдо-набор. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="guest"> Гость, к которому привязывается услуга. (создается методом <see cref="AddOrderGuest(string, IOrderStub)"/>) </param>
		/// <param name="size"> Размер блюда-набора. </param>
		/// <param name="course"> Курс блюда-набора. </param>
		[NotNull]
		INewOrderCompoundItemStub AddOrderCompoundItem(Guid id, [NotNull] IProduct product, [NotNull] IOrderStub order, [NotNull] IOrderGuestItemStub guest, [CanBeNull] IProductSize size, [NotNull] OrderItemCourse course = OrderItemCourse.First);

		/// <summary>
		/// <para>ru: Добавляет основной компонент блюда-набора в заказ.</para>
		/// </summary>
		/// <param name="id"> Id компонента блюда-набора. </param>
		/// <param name="product"> Компонент блюда-набора. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="compoundItem"> Блюдо-набор в который добавляется компонент. (создается методом <see cref="AddOrderCompoundItem(Guid, IProduct, IOrderStub, IOrderGuestItemStub, IProductSize, OrderItemCourse)"/> или <see cref="IOrderCompoundItemStub.CreateOrLoad"/>) </param>
		/// <param name="predefinedPrice"> Бизнес-логика цены (если не указывать, то цена будет определена системой). </param>
		[NotNull]
		INewOrderCompoundItemComponentStub AddPrimaryComponent(Guid id, [NotNull] IProduct product, [NotNull] IOrderStub order, [NotNull] IOrderCompoundItemStub compoundItem, decimal? predefinedPrice = null);

		/// <summary>
		/// <para>ru: Добавляет дополнительный компонент блюда-набора в заказ.</para>
		/// </summary>
		/// <param name="id"> Id компонента блюда-набора. </param>
		/// <param name="product"> Компонент блюда-набора. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="compoundItem"> Блюдо-набор в который добавляется компонент. (создается методом <see cref="AddOrderCompoundItem(Guid, IProduct, IOrderStub, IOrderGuestItemStub, IProductSize, OrderItemCourse)"/> или <see cref="IOrderCompoundItemStub.CreateOrLoad"/>) </param>
		/// <param name="predefinedPrice"> Бизнес-логика цены. (если не указывать, то цена будет определена системой) </param>
		[NotNull]
		INewOrderCompoundItemComponentStub AddSecondaryComponent(Guid id, [NotNull] IProduct product, [NotNull] IOrderStub order, [NotNull] IOrderCompoundItemStub compoundItem, decimal? predefinedPrice = null);

		/// <summary>
		/// <para>ru: Добавляет внешние данные заказа.</para>
		/// </summary>
		/// <param name="key"> Имя внешних данных. </param>
		/// <param name="value"> Значение. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		void AddOrderExternalData([NotNull] string key, [NotNull] string value, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет количество блюда в заказе.</para>
		/// </summary>
		/// <param name="amount"> Количество блюда. </param>
		/// <param name="cookingItem"> Блюдо доступное к приготовлению из Api.OrderManager.CookingItems. </param>
		/// <param name="order"> Заказ. </param>
		void ChangeOrderCookingItemAmount(decimal amount, [NotNull] IOrderCookingItemStub cookingItem, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Разделяет блюдо в заказе.</para>
		/// </summary>
		/// <param name="amount"> Количество блюда. </param>
		/// <param name="order"> Заказ. </param>
		/// <param name="cookingItem"> Блюдо доступное к приготовлению из Api.OrderManager.CookingItems. </param>
		[NotNull]
		INewOrderCookingItemStub SplitOrderCookingItem(decimal amount, [NotNull] IOrderStub order, [NotNull] IOrderCookingItemStub cookingItem);

		/// <summary>
		/// <para>ru: Изменяет курс блюда в заказе.</para>
		/// </summary>
		/// <param name="course"> Курс блюда. </param>
		/// <param name="cookingItem"> Блюдо доступное к приготовлению из Api.OrderManager.CookingItems. </param>
		/// <param name="order"> Заказ. </param>
		void ChangeOrderCookingItemCourse([NotNull] OrderItemCourse course, [NotNull] IOrderCookingItem cookingItem, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет размер блюда в заказе.</para>
		/// </summary>
		/// <param name="size"> Размер блюда. </param>
		/// <param name="cookingItem"> Блюдо доступное к приготовлению из Api.OrderManager.CookingItems. </param>
		/// /// <param name="order"> Заказ. </param>
		void ChangeOrderCookingItemSize([NotNull] IProductSize size, [NotNull] IOrderCookingItem cookingItem, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Перемещает блюдо в заказе к другому гостю в том же заказе.</para>
		/// </summary>
		/// <param name="product"> Блюдо из заказа. </param>
		/// <param name="destinationGuest"> Новый гость блюда. </param>
		/// <param name="order"> Заказ. </param>
		void MoveOrderItemToAnotherGuest([NotNull] IOrderRootItemStub product, [NotNull] IOrderGuestItemStub destinationGuest, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет количество модификатора в блюде в заказе.</para>
		/// </summary>
		/// <param name="amount"> Количество модификатора. </param>
		/// <param name="orderItem"> Блюдо из заказа. </param>
		/// <param name="modifier"> Модификатор в заказе. </param>
		/// <param name="order"> Заказ. </param>
		void ChangeOrderModifierItemAmount(int amount, [NotNull] IOrderStub order, [NotNull] IOrderProductItemStub orderItem, [NotNull] IOrderModifierItemStub modifier);

		/// <summary>
		/// <para>ru: Изменяет количество модификатора в блюде-наборе в заказе.</para>
		/// </summary>
		/// <param name="amount"> Количество модификатора. </param>
		/// <param name="orderItem"> Блюдо-набор из заказа. </param>
		/// <param name="modifier"> Модификатор в заказе. </param>
		/// <param name="order"> Заказ. </param>
		void ChangeOrderModifierItemAmount(int amount, [NotNull] IOrderStub order, [NotNull] IOrderCompoundItemStub orderItem, [NotNull] IOrderModifierItemStub modifier);

		/// <summary>
		/// <para>ru: Изменяет количество модификатора в компоненте блюда-набора в заказе.</para>
		/// </summary>
		/// <param name="amount"> Количество модификатора. </param>
		/// <param name="modifier"> Модификатор в заказе. </param>
		/// <param name="compoundComponent"> Компонент блюда-набора. </param>
		/// <param name="order"> Заказ. </param>
		void ChangeOrderModifierItemAmount(int amount, [NotNull] IOrderStub order, [NotNull] IOrderCompoundItemComponentStub compoundComponent, [NotNull] IOrderModifierItemStub modifier);

		/// <summary>
		/// <para>ru: Подает блюдо из заказа.</para>
		/// </summary>
		/// <param name="cookingItem"> Блюдо из заказа. </param>
		/// <param name="order"> Заказ. </param>
		void ServeOrderCookingItem([NotNull] IOrderCookingItemStub cookingItem, [NotNull] IOrderStub order);
	
		/// <summary>
		/// <para>ru: Отменяет подачу блюда из заказа.</para>
		/// </summary>
		/// <param name="cookingItem"> Блюдо из заказа. </param>
		/// <param name="order"> Заказ. </param>
		void UnserveOrderCookingItem([NotNull] IOrderCookingItemStub cookingItem, [NotNull] IOrderStub order);
	
		/// <summary>
		/// <para>ru: Объединяет блюда из заказа.</para>
		/// </summary>
		/// <param name="cookingItems"> Блюда из заказа. </param>
		/// <param name="order"> Заказ. </param>
		void GroupOrderCookingItems([NotNull] IReadOnlyList<IOrderCookingItemStub> cookingItems, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Разъединяет блюда из заказа.</para>
		/// </summary>
		/// <param name="cookingItems"> Блюда из заказа. </param>
		/// <param name="order"> Заказ. </param>
		void UngroupOrderCookingItems([NotNull] IReadOnlyList<IOrderCookingItemStub> cookingItems, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Удаляет гостя из заказа.</para>
		/// </summary>
		/// <param name="order"> Заказ. </param>
		/// <param name="guest"> Гость. </param>
		void DeleteOrderGuest([NotNull] IOrderStub order, [NotNull] IOrderGuestItemStub guest);

		/// <summary>
		/// <para>ru: Переименовывает гостя в заказе.</para>
		/// </summary>
		/// <param name="id"> ID гостя. </param>
		/// <param name="newName"> Новое имя гостя. </param>
		/// <param name="order"> Заказ. </param>
		void RenameOrderGuest(Guid id, [NotNull] string newName, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Удаляет блюдо из заказа.</para>
		/// </summary>
		/// <param name="orderItem"> Блюдо из заказа. </param>
		/// <param name="order"> Заказ. </param>
		void DeleteOrderItem([NotNull] IOrderStub order, [NotNull] IOrderRootItemStub orderItem);

		/// <summary>
		/// <para>ru: Удаляет модификатор из блюда в заказе.</para>
		/// </summary>
		/// <param name="orderItem"> Блюдо из заказа. </param>
		/// <param name="modifier"> Модификатор из заказа. </param>
		/// <param name="order"> Заказ. </param>
		void DeleteOrderModifierItem([NotNull] IOrderStub order, [NotNull] IOrderProductItemStub orderItem, [NotNull] IOrderModifierItemStub modifier);

		/// <summary>
		/// <para>ru: Удаляет модификатор из блюда-набора в заказе.</para>
		/// </summary>
		/// <param name="orderItem"> Блюдо-набор из заказа. </param>
		/// <param name="modifier"> Модификатор из заказа. </param>
		/// <param name="order"> Заказ. </param>
		void DeleteOrderModifierItem([NotNull] IOrderStub order, [NotNull] IOrderCompoundItemStub orderItem, [NotNull] IOrderModifierItemStub modifier);

		/// <summary>
		/// <para>ru: Удаляет модификатор из компонента блюда-набора в заказе.</para>
		/// </summary>
		/// <param name="orderItem"> Компонент блюда-набора из заказа. </param>
		/// <param name="modifier"> Модификатор из заказа. </param>
		/// <param name="order"> Заказ. </param>
		void DeleteOrderModifierItem([NotNull] IOrderStub order, [NotNull] IOrderCompoundItemComponentStub orderItem, [NotNull] IOrderModifierItemStub modifier);

		/// <summary>
		/// <para>ru: Удаляет блюдо из заказа, отмененное в том числе для печати.</para>
		/// </summary>
		/// <param name="orderItem"> Блюдо из заказа. </param>
		/// <param name="comment"> Причина отмены. </param>
		/// <param name="writeoffOptions"> Опции списания. </param>
		/// <param name="order"> Заказ. </param>
		void DeletePrintedOrderItem([CanBeNull] string comment, [NotNull] WriteoffOptions writeoffOptions, [NotNull] IOrderStub order, [NotNull] IOrderRootItemStub orderItem);

		/// <summary>
		/// <para>ru: Удаляет модификатор из блюда из заказа, отмененный в том числе для печати.</para>
		/// </summary>
		/// <param name="orderItemProduct"> Блюдо из заказа. </param>
		/// <param name="orderModifierItem"> Модификатор из заказа. </param>
		/// <param name="comment"> Причина отмены. </param>
		/// <param name="writeoffOptions"> Опции списания. </param>
		/// <param name="order"> Заказ. </param>
		void DeletePrintedOrderModifierItem([CanBeNull] string comment, [NotNull] WriteoffOptions writeoffOptions, [NotNull] IOrderStub order, [NotNull] IOrderProductItemStub orderItemProduct, [NotNull] IOrderModifierItemStub orderModifierItem);

		/// <summary>
		/// <para>ru: Изменяет комментарий к блюду.</para>
		/// </summary>
		/// <param name="cookingItem"> Блюдо доступное к приготовлению из Api.OrderManager.CookingItems. </param>
		/// <param name="comment"> Комментарий. </param>
		/// <param name="order"> Заказ. </param>
		void ChangeOrderItemComment([NotNull] string comment, [NotNull] IOrderStub order, [NotNull] IOrderCookingItemStub cookingItem);

		/// <summary>
		/// <para>ru: Удаляет комментарий от блюда.</para>
		/// </summary>
		/// <param name="cookingItem"> Блюдо доступное к приготовлению из Api.OrderManager.CookingItems. </param>
		/// <param name="order"> Заказ. </param>
		void DeleteOrderItemComment([NotNull] IOrderStub order, [NotNull] IOrderCookingItemStub cookingItem);

		/// <summary>
		/// <para>ru: Изменяет официанта, на которого пробит заказ.</para>
		/// </summary>
		/// <param name="orderItem"> Блюдо из заказа. </param>
		/// <param name="order"> Заказ. </param>
		/// <param name="waiter"> Официант, на которого пробивается заказ. Если не указывать, то устанавливается текущий. </param>
		void ChangeOrderItemWaiter([NotNull] IOrderStub order, [NotNull] IOrderRootItemStub orderItem, [CanBeNull] IUser waiter);

		/// <summary>
		/// <para>ru: Изменяет официанта, на которого пробит заказ.</para>
		/// </summary>
		/// <param name="order"> Заказ. </param>
		/// <param name="waiter"> Официант, на которого пробивается заказ. Если не указывать, то устанавливается текущий. </param>
		void ChangeOrderWaiter([NotNull] IOrderStub order, [NotNull] IUser waiter);

		/// <summary>
		/// <para>ru: Добавляет скидку в заказ.</para>
		/// </summary>
		/// <param name="discount"> Скидка. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <remarks>
		/// <para>ru: На чеке будет отображаться полная сумма блюд и скидка как вычет из суммы заказа.</para>
		/// </remarks>
		void AddDiscount([NotNull] IDiscountType discount, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Добавляет скидку с клавиатурой к сумме в заказ.</para>
		/// </summary>
		/// <param name="sum"> Сумма. </param>
		/// <param name="discount"> Скидка. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <remarks>
		/// <para>ru: На чеке будет отображаться полная сумма блюд и скидка как вычет из суммы заказа.</para>
		/// </remarks>
		void AddFlexibleSumDiscount(decimal sum, [NotNull] IDiscountType discount, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Добавляет скидку/бонус по карте в заказ.</para>
		/// </summary>
		/// <param name="cardNumber"> Номер карты. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="discountCard"> Карта лояльности.(метод <see cref="IDiscountStub.FindDiscountCard"/> выполняет поиск) </param>
		/// <remarks>
		/// <para>ru: На чеке будет отображаться полная сумма блюд и скидка как вычет из суммы заказа.</para>
		/// </remarks>
		void AddDiscountByCardNumber([NotNull] string cardNumber, [NotNull] IOrderStub order, [NotNull] IDiscountCard discountCard);

		/// <summary>
		/// <para>ru: Добавляет скидку с клавиатурой к сумме в заказ по карте.</para>
		/// </summary>
		/// <param name="cardNumber"> Номер карты. </param>
		/// <param name="sum"> Сумма. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="discountCard"> Карта лояльности. (метод <see cref="IDiscountStub.FindDiscountCard"/> выполняет поиск) </param>
		/// <remarks>
		/// <para>ru: На чеке будет отображаться полная сумма блюд и скидка как вычет из суммы заказа.</para>
		/// </remarks>
		void AddFlexibleSumDiscountByCardNumber([NotNull] string cardNumber, decimal sum, [NotNull] IOrderStub order, [NotNull] IDiscountCard discountCard);

		/// <summary>
		/// <para>ru: Изменяет скидку в заказе выборочно.</para>
		/// </summary>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="discountType"> Тип выборочной скидки. </param>
		/// <param name="products"> Блюда на которые действует скидка (имеет больший приоритет для распределения скидки). </param>
		/// <param name="modifiers"> Модификаторы на которые действует скидка (имеет больший приоритет для распределения скидки). </param>
		/// <param name="components"> Компоненты блюд-наборов на которые действует скидка (имеет больший приоритет для распределения скидки). </param>
		/// <remarks>
		/// <para>ru: На чеке будет отображаться полная сумма выбранных блюд и скидка как сумматор к сумме заказа. </para>
		/// <para>ru: Одновременно может быть только одна селективная скидка в заказе. </para>
		/// </remarks>
		void ChangeSelectiveDiscount([NotNull] IOrderStub order, [NotNull] IDiscountType discountType, [CanBeNull] IReadOnlyList<IOrderProductItemStub> products, [CanBeNull] IReadOnlyList<IOrderModifierItemStub> modifiers, [CanBeNull] IReadOnlyList<IOrderCompoundItemComponentStub> components);

		/// <summary>
		/// <para>ru: Удаляет скидку из заказа.</para>
		/// </summary>
		/// <param name="discountItem"> Скидка. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		void DeleteDiscount([NotNull] IDiscountItem discountItem, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Добавляет систему платежа в заказ.</para>
		/// </summary>
		/// <param name="paymentSum"> Сумма платежа. </param>
		/// <param name="additionalData"> Дополнительная информация по платежу. (<see langword="null"/> - если платеж не требует доп. информации) </param>
		/// <param name="paymentType"> Тип платежа. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <remarks>
		/// ru: Заказ автоматически закроется, если сумма всех систем платежа будет больше или равна стоимости заказа.
		/// </remarks>
		[NotNull]
		INewPaymentItemStub AddPaymentItem(decimal paymentSum, [CanBeNull] IPaymentItemAdditionalData additionalData, [NotNull] IPaymentType paymentType, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Добавляет систему платежа в заказ.</para>
		/// </summary>
		/// <param name="id"> Id системы платежа. </param>
		/// <param name="paymentSum"> Сумма платежа. </param>
		/// <param name="additionalData"> Дополнительная информация по платежу. (<see langword="null"/> - если платеж не требует доп. информации) </param>
		/// <param name="paymentType"> Тип платежа. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <remarks>
		/// ru: Заказ автоматически закроется, если сумма всех систем платежа будет больше или равна стоимости заказа.
		/// </remarks>
		[NotNull]
		INewPaymentItemStub AddPaymentItem(Guid id, decimal paymentSum, [CanBeNull] IPaymentItemAdditionalData additionalData, [NotNull] IPaymentType paymentType, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Добавляет систему предварительной оплаты в заказе.</para>
		/// </summary>
		/// <param name="paymentSum"> Сумма платежа. </param>
		/// <param name="additionalData"> Дополнительная информация по платежу. (<see langword="null"/> - если платеж не требует доп. информации) </param>
		/// <param name="paymentType"> Тип платежа. </param>
		/// <param name="order"> Заказ. И (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		[NotNull]
		INewPaymentItemStub AddPreliminaryPaymentItem(decimal paymentSum, [CanBeNull] IPaymentItemAdditionalData additionalData, [NotNull] IPaymentType paymentType, [NotNull] IDeliveryOrderStub order);

		/// /// <summary>
		/// <para>ru: Добавляет систему предварительной оплаты в заказе.</para>
		/// </summary>
		/// <param name="id"> Id платежа. </param>
		/// <param name="paymentSum"> Сумма платежа. </param>
		/// <param name="additionalData"> Дополнительная информация по платежу. (<see langword="null"/> - если платеж не требует доп. информации) </param>
		/// <param name="paymentType"> Тип платежа. </param>
		/// <param name="order"> Заказ. И (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		[NotNull]
		INewPaymentItemStub AddPreliminaryPaymentItem(Guid id, decimal paymentSum, [CanBeNull] IPaymentItemAdditionalData additionalData, [NotNull] IPaymentType paymentType, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Добавляет внешний платеж в заказ.</para>
		/// </summary>
		/// <param name="paymentSum"> Сумма платежа. </param>
		/// <param name="additionalData"> Дополнительная информация по платежу. (<see langword="null"/> - если платеж не требует доп. информации) </param>
		/// <param name="paymentType"> Тип платежа. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="isProcessed"> Проведен ли платеж? (если false, то заказ не закроется даже если сумма всех платежей покроет сумму заказа) </param>
		[NotNull]
		INewPaymentItemStub AddExternalPaymentItem(decimal paymentSum, bool isProcessed, [CanBeNull] IPaymentItemAdditionalData additionalData, [NotNull] IPaymentType paymentType, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Добавляет внешний платеж в заказ.</para>
		/// </summary>
		/// <param name="id"> Id платежа. </param>
		/// <param name="paymentSum"> Сумма платежа. </param>
		/// <param name="additionalData"> Дополнительная информация по платежу. (<see langword="null"/> - если платеж не требует доп. информации) </param>
		/// <param name="paymentType"> Тип платежа. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		/// <param name="isProcessed"> Проведен ли платеж? (если false, то заказ не закроется даже если сумма всех платежей покроет сумму заказа) </param>
		[NotNull]
		INewPaymentItemStub AddExternalPaymentItem(Guid id, decimal paymentSum, bool isProcessed, [CanBeNull] IPaymentItemAdditionalData additionalData, [NotNull] IPaymentType paymentType, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет сумму платежа в заказе.</para>
		/// </summary>
		/// <param name="paymentSum"> Сумма платежа. </param>
		/// <param name="minPaymentSum"> Минимальная сумма. (<see langword="null"/> - не ограничивается) </param>
		/// <param name="maxPaymentSum"> Максимальная сумма. (<see langword="null"/> - не ограничивается) </param>
		/// <param name="paymentItem"> Тип системы платежа. (находятся в <see cref="Api.V6Preview4.Data.Orders.IOrder.PaymentItems"/>) </param>
		/// <param name="order"> Заказ. </param>
		/// <remarks>
		/// ru: Заказ автоматически закроется, если сумма всех систем платежа будет больше или равна стоимости заказа.
		/// </remarks>
		void ChangePaymentItemSum(decimal paymentSum, decimal? minPaymentSum, decimal? maxPaymentSum, [NotNull] IPaymentItemStub paymentItem, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет сумму предварительного платежа в заказе.</para>
		/// </summary>
		/// <param name="paymentSum"> Сумма предварительного платежа. </param>
		/// <param name="paymentItem"> Тип системы предварительного платежа. (находятся в <see cref="Api.V6Preview4.Data.Orders.IOrder.PreliminaryPaymentItems"/>) </param>
		/// <param name="order"> Заказ. </param>
		/// <remarks>
		/// ru: Заказ автоматически закроется, если сумма всех систем платежа будет больше или равна стоимости заказа.
		/// </remarks>
		void ChangePreliminaryPaymentItemSum(decimal paymentSum, [NotNull] IPaymentItemStub paymentItem, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет доп. информацию по платежу в заказе.</para>
		/// </summary>
		/// <param name="customData"> Доп. информация по платежу. </param>
		/// <param name="paymentItem"> Тип системы платежа. (находятся в <see cref="Api.V6Preview4.Data.Orders.IOrder.PaymentItems"/>) </param>
		/// <param name="order"> Заказ. </param>
		void ChangePaymentItemCustomData([CanBeNull] string customData, [NotNull] IPaymentItemStub paymentItem, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет доп. информацию по платежу в заказе.</para>
		/// </summary>
		/// <param name="customData"> Доп. информация по платежу. </param>
		/// <param name="paymentItem"> Тип системы предварительного платежа. (находятся в <see cref="Api.V6Preview4.Data.Orders.IOrder.PreliminaryPaymentItems"/>) </param>
		/// <param name="order"> Заказ. </param>
		void ChangePreliminaryPaymentItemCustomData([CanBeNull] string customData, [NotNull] IPaymentItemStub paymentItem, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет доп. информацию по внешнему платежу в заказе.</para>
		/// </summary>
		/// <param name="customData"> Доп. информация по предварительному платежу. </param>
		/// <param name="paymentItem"> Тип системы внешнего платежа. (находятся в <see cref="Api.V6Preview4.Data.Orders.IOrder.ExternalPaymentItems"/>) </param>
		/// <param name="order"> Заказ. </param>
		void ChangeExternalPaymentItemCustomData([CanBeNull] string customData, [NotNull] IPaymentItemStub paymentItem, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Удаляет систему платежа из заказа.</para>
		/// </summary>
		/// <param name="paymentItem"> Система платежа. </param>
		/// <param name="order"> Заказ. </param>
		void DeletePaymentItem([NotNull] IPaymentItem paymentItem, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Удаляет систему предварительного платежа из заказа.</para>
		/// </summary>
		/// <param name="paymentItem"> Система предварительного платежа. </param>
		/// <param name="order"> Заказ. И (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void DeletePreliminaryPaymentItem([NotNull] IPaymentItem paymentItem, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Удаляет внешний платеж из заказа.</para>
		/// </summary>
		/// <param name="paymentItem"> Система внешнего платежа. </param>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateOrder"/>) </param>
		void DeleteExternalPaymentItem([NotNull] IPaymentItem paymentItem, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Создает улицу.</para>
		/// </summary>
		/// <param name="id"> ID улицы. </param>
		/// <param name="name"> Название улицы. </param>
		/// <param name="city"> Город. </param>
		[NotNull]
		INewStreetStub CreateStreet(Guid id, [NotNull] string name, [NotNull] ICity city);

		/// <summary>
		/// <para>ru: Создает улицу.</para>
		/// </summary>
		/// <param name="name"> Название улицы. </param>
		[NotNull]
		INewStreetStub CreateStreet([NotNull] string name);

		/// <summary>
		/// <para>ru: Изменяет название у улицы.</para>
		/// </summary>
		/// <param name="name"> Название улицы. </param>
		/// <param name="street"> Улица. (создается методом <see cref="CreateStreet(System.Guid,string,Api.V6Preview4.Data.Brd.ICity)"/>) </param>
		void ChangeStreetName([NotNull] string name, [NotNull] IStreetStub street);

		/// <summary>
		/// <para>ru: Удаляет/восстанавливает улицу.</para>
		/// </summary>
		/// <param name="delete">
		/// <para>true, если улица помечается на удаление.</para>
		/// <para>false, если восстанавливается помеченная на удаление улица.</para>
		/// </param>
		/// <param name="street"> Улица. (создается методом <see cref="CreateStreet(System.Guid,string,Api.V6Preview4.Data.Brd.ICity)"/>) </param>
		void DeleteOrRestoreStreet(bool delete, [NotNull] IStreetStub street);

		/// <summary>
		/// <para>ru: Создает гостя.</para>
		/// </summary>
		/// <param name="id"> ID гостя. </param>
		/// <param name="name"> Имя гостя. </param>
		/// <param name="phones"> Телефоны. </param>
		/// <param name="cardNumber"> Номер карты. </param>
		/// <param name="dateCreated"> Дата создания. </param>
		/// <param name="priceCategory"> Ценовая категория. </param>
		/// <param name="cardDiscountType"> Тип скидки. </param>
		[NotNull]
		INewClientStub CreateClient(Guid id, [NotNull] string name, [CanBeNull] List<PhoneDto> phones, [CanBeNull] string cardNumber, DateTime? dateCreated, [CanBeNull] IPriceCategory priceCategory, [CanBeNull] IDiscountType cardDiscountType);

		/// <summary>
		/// <para>ru: Изменяет связанного контрагента у гостя.</para>
		/// </summary>
		/// <param name="client"> Гость. </param>
		/// <param name="linkedCounteragent"> Связанный контрагент. </param>
		void ChangeClientLinkedCounteragent([NotNull] IClientStub client, [CanBeNull] IUser linkedCounteragent);

		/// <summary>
		/// <para>ru: Изменяет имя гостя.</para>
		/// </summary>
		/// <param name="name"> Имя гостя. </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		void ChangeClientName([NotNull] string name, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет фамилию гостя.</para>
		/// </summary>
		/// <param name="surname"> Фамилия гостя. </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		void ChangeClientSurname([CanBeNull] string surname, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет ник гостя.</para>
		/// </summary>
		/// <param name="nick"> Ник гостя. </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		void ChangeClientNick([CanBeNull] string nick, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет номер карты у гостя.</para>
		/// </summary>
		/// <param name="cardNumber"> Номер карты. </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,List{Api.V6Preview4.Data.Brd.PhoneDto},string,System.Nullable{System.DateTime},IPriceCategory,IDiscountType)"/>) </param>
		/// <param name="priceCategory"> Ценовая категория. </param>
		/// <param name="cardDiscountType"> Тип скидки. </param>
		void ChangeClientCardNumber([CanBeNull] string cardNumber, [NotNull] IClientStub client, [CanBeNull] IPriceCategory priceCategory, [CanBeNull] IDiscountType cardDiscountType);

		/// <summary>
		/// <para>ru: Изменяет комментарий у гостя.</para>
		/// </summary>
		/// <param name="comment"> Комментарий. </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		void ChangeClientComment([CanBeNull] string comment, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет телефоны у гостя.</para>
		/// </summary>
		/// <param name="phones"> Телефоны. </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		void ChangeClientPhones([NotNull] List<PhoneDto> phones, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет письма у гостя.</para>
		/// </summary>
		/// <param name="emails"> Письма. </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		void ChangeClientEmails([NotNull] List<EmailDto> emails, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет адреса у гостя.</para>
		/// </summary>
		/// <param name="addresses"> Адреса. </param>
		/// <param name="mainAddressIndex"> Основной адрес. (<see langword="null"/> = изменения коснутся основного адреса: переместятся в начало списка, основной индекс станет равен 0) </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		void ChangeClientAddresses([NotNull] List<AddressDto> addresses, int? mainAddressIndex, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет основной адрес у гостя.</para>
		/// </summary>
		/// <param name="mainAddressIndex"> Основной адрес. </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		void ChangeClientMainAddressIndex(int mainAddressIndex, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет информацию гостя в blacklist-е.</para>
		/// </summary>
		/// <param name="isInBlacklist"> В черном списке? </param>
		/// <param name="reason"> Причина. </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		void ChangeClientBlacklistInfo(bool isInBlacklist, [CanBeNull] string reason, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет BraratroNetId у гостя.</para>
		/// </summary>
		/// <param name="braratroNetId"> BraratroNetId. </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		void ChangeClientBraratroNetId(Guid braratroNetId, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет BraratroBizId у гостя.</para>
		/// </summary>
		/// <param name="braratroBizId"> BraratroBizId. </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		void ChangeClientBraratroBizId(Guid braratroBizId, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет источник маркетинга у гостя.</para>
		/// </summary>
		/// <param name="marketingSource"> Источник маркетинга. </param>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,List{Api.V6Preview4.Data.Brd.PhoneDto},string,System.Nullable{System.DateTime},IPriceCategory,IDiscountType)"/>) </param>
		void ChangeClientMarketingSource([CanBeNull] IMarketingSource marketingSource, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет день рождения у гостя.</para>
		/// </summary>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		/// <param name="birthDate"> День рождения (если <see langword="null"/>, то не указано). </param>
		void ChangeClientBirthDate(DateTime? birthDate, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет время последнего заказа у гостя.</para>
		/// </summary>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,List{Api.V6Preview4.Data.Brd.PhoneDto},string,System.Nullable{System.DateTime},IPriceCategory,IDiscountType)"/>) </param>
		/// <param name="lastOrderDate"> Время последнего заказа. </param>
		void ChangeClientLastOrderDate(DateTime lastOrderDate, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет флаг получения уведомлений у гостя.</para>
		/// </summary>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		/// <param name="receivesNotifications"> Получает уведомления? </param>
		void ChangeClientReceivesNotifications(bool receivesNotifications, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет пол у гостя.</para>
		/// </summary>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		/// <param name="gender"> Пол. </param>
		void ChangeClientGender([NotNull] Gender gender, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет факт согласия гостя на обработку ПДн у гостя.</para>
		/// </summary>
		/// <param name="client"> Гость. (создается методом <see cref="CreateClient(System.Guid,string,System.Collections.Generic.List{Api.V6Preview4.Data.Brd.PhoneDto},string,Nullable{System.DateTime},Api.V6Preview4.Data.Orders.IPriceCategory,Api.V6Preview4.Data.Orders.IDiscountType)"/>) </param>
		/// <param name="consent"> Факт согласия. </param>
		void ChangeClientPersonalDataConsent(bool? consent, [NotNull] IClientStub client);

		/// <summary>
		/// <para>ru: Изменяет статус "есть проблема с доставкой" у заказа.</para>
		/// </summary>
		/// <param name="hasProblem"> Есть проблема? </param>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliveryProblemStatus(bool hasProblem, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет комментарий "есть проблема с доставкой" у заказа.</para>
		/// </summary>
		/// <param name="comment"> Комментарий. </param>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliveryProblemComment([CanBeNull] string comment, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет телефон гостя в заказе.</para>
		/// </summary>
		/// <param name="phone"> Телефон. </param>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliveryPhone([NotNull] string phone, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет email гостя в заказе.</para>
		/// </summary>
		/// <param name="email"> Email. </param>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliveryEmail([CanBeNull] string email, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет комментарий к заказу.</para>
		/// </summary>
		/// <param name="comment"> Комментарий. </param>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliveryComment([CanBeNull] string comment, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет ожидаемое время доставки в заказе.</para>
		/// </summary>
		/// <param name="expectedDeliverTime"> Ожидаемое время доставки. </param>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliveryExpectedDeliverTime(DateTime expectedDeliverTime, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет прогнозируемое время приготовления в заказе.</para>
		/// </summary>
		/// <param name="predictedCookingCompleteTime"> Прогнозируемое время приготовления заказа. </param>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliveryOrderPredictedCookingCompleteTime(DateTime? predictedCookingCompleteTime, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет расчетное время доставки в заказе.</para>
		/// </summary>
		/// <param name="predictedDeliveryTime"> Расчетное время доставки. </param>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliveryPredictedDeliveryTime(DateTime? predictedDeliveryTime, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет адрес доставки в заказе.</para>
		/// </summary>
		/// <param name="address"> Адрес. </param>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliveryAddress([NotNull] AddressDto address, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет курьера у заказа.</para>
		/// <para>ru: Если не указывать <paramref name="isCourierSelectedManually"/> = true, то возможно дальнейшее автоназначение курьера.</para>
		/// </summary>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		/// <param name="courier"> Курьер. (null - снятие курьера с заказа) </param>
		/// <param name="isCourierSelectedManually"> Выбран ли курьер вручную? </param>
		void ChangeDeliveryCourier(bool isCourierSelectedManually, [NotNull] IDeliveryOrderStub order, [CanBeNull] IUser courier);

		/// <summary>
		/// <para>ru: Устанавливает флаг подтверждения заказа на доставку и устанавливает станцию подтверждения.</para>
		/// <para>Так как флажок подтверждения и станция подтверждения доступны для изменения только через данный метод.</para>
		/// </summary>
		/// <remarks>
		/// <para>ru: Учитываются ограничения на смену станции подтверждения, в случае если ограничения не соблюдаются, то бросается исключение.</para>
		/// </remarks>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void SetDeliveryConfirmed([NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет время подтверждения у заказа.</para>
		/// </summary>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		/// <param name="confirmTime"> Время подтверждения. (<see langword="null"/> - если еще не подтвержден) </param>
		void ChangeDeliveryConfirmTime(DateTime? confirmTime, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Снимает флаг подтверждения заказа на доставку и обнуляет станцию подтверждения заказа.</para>
		/// <para>Так как флажок подтверждения и станция подтверждения доступны для изменения только через данный метод.</para>
		/// </summary>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void SetDeliveryUnconfirmed([NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Переводит статус заказа доставки в "Не доставлен".</para>
		/// </summary>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void SetDeliveryUndelivered([NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Переводит статус заказа доставки в "Доставлен" и завершает Заказ.</para>
		/// </summary>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void SetDeliveryDelivered([NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет фактическое время доставки заказа.</para>
		/// </summary>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		/// <param name="actualDeliverTime"> Фактическое время доставки заказа. </param>
		void ChangeDeliveryActualDeliverTime(DateTime? actualDeliverTime, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет длительность доставки в заказе.</para>
		/// </summary>
		/// <param name="duration"> Длительность доставки. </param>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliveryDuration(TimeSpan duration, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет оператора в заказе.</para>
		/// </summary>
		/// <param name="deliveryOperator"> Оператор. </param>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliveryOperator([NotNull] IDeliveryOrderStub order, [NotNull] IUser deliveryOperator);

		/// <summary>
		/// <para>ru: Устанавливает отдельный платеж для каждой персоны.</para>
		/// </summary>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void ChangeDeliverySplitBetweenPersons(bool splitBetweenPersons, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Устанавливает флаг "Клиент залогинен в braratro.Net" для заказа доставки.</para>
		/// </summary>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void SetDeliveryCustomerAuthorizedInBraratroNet([NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Устанавливает флаг "Клиент залогинен в braratro.Biz" для заказа доставки.</para>
		/// </summary>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="IDeliveryOrderStub.CreateOrLoad"/>) </param>
		void SetDeliveryCustomerAuthorizedInBraratroBiz([NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет источник маркетинга у заказа.</para>
		/// </summary>
		/// <param name="order"> Заказ. (создается методом <see cref="CreateDeliveryOrder(System.Guid,System.Guid,System.Nullable{int},System.DateTime,string,Api.V6Preview4.Data.Brd.AddressDto,System.DateTime,Api.V6Preview4.Data.Organization.IOrderType,Api.V6Preview4.Editors.Stubs.IClientStub,Api.V6Preview4.Data.Security.IUser,System.Nullable{System.TimeSpan})"/>) </param>
		/// <param name="marketingSource"> Источник маркетинга. </param>
		void ChangeDeliveryMarketingSource([NotNull] IDeliveryOrderStub order, [CanBeNull] IMarketingSource marketingSource);

		/// <summary>
		/// <para>Устанавливает координаты местоположения к заказу доставки.</para>
		/// </summary>
		/// <param name="latitude"> Широта местоположения. </param>
		/// <param name="longitude"> Долгота местоположения. </param>
		/// <param name="order"> Заказ на доставку. (создается методом <see cref="CreateDeliveryOrder(System.Guid,System.Guid,System.Nullable{int},System.DateTime,string,Api.V6Preview4.Data.Brd.AddressDto,System.DateTime,Api.V6Preview4.Data.Organization.IOrderType,Api.V6Preview4.Editors.Stubs.IClientStub,Api.V6Preview4.Data.Security.IUser,System.Nullable{System.TimeSpan})"/>) </param>
		void ChangeDeliveryLocation(double? latitude, double? longitude, [NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Создает резерв.</para>
		/// </summary>
		/// <param name="estimatedStartTime"> Предполагаемое время начала резерва. </param>
		/// <param name="client"> Гость. </param>
		/// <param name="tables"> Список столов. </param>
		[NotNull]
		INewReserveStub CreateReserve(DateTime estimatedStartTime, [NotNull] IClientStub client, [NotNull] IReadOnlyList<ITable> tables);

		/// <summary>
		/// <para>ru: Создает банкет.</para>
		/// </summary>
		/// <param name="estimatedStartTime"> Предполагаемое время начала банкета. </param>
		/// <param name="client"> Гость. </param>
		/// <param name="tables"> Список столов. </param>
		[NotNull]
		INewReserveStub CreateBanquet(DateTime estimatedStartTime, [NotNull] IClientStub client, [NotNull] IReadOnlyList<ITable> tables);

		/// <summary>
		/// <para>ru: Создает банкет для указанного заказа.</para>
		/// </summary>
		/// <param name="estimatedStartTime"> Предполагаемое время начала банкета. </param>
		/// <param name="client"> Гость. </param>
		/// <param name="order"> Заказ. </param>
		[NotNull]
		INewReserveStub CreateBanquet(DateTime estimatedStartTime, [NotNull] IClientStub client, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет комментарий у резерва.</para>
		/// </summary>
		/// <param name="comment"> Комментарий. </param>
		/// <param name="reserve"> Резерв. </param>
		void ChangeReserveComment([NotNull] string comment, [NotNull] IReserveStub reserve);

		/// <summary>
		/// <para>ru: Изменяет длительность резерва.</para>
		/// </summary>
		/// <param name="duration"> Длительность резерва. </param>
		/// <param name="reserve"> Резерв. </param>
		void ChangeReserveDuration(TimeSpan duration, [NotNull] IReserveStub reserve);

		/// <summary>
		/// <para>ru: Изменяет предполагаемое время начала резерва.</para>
		/// </summary>
		/// <param name="estimatedStartTime"> Предполагаемое время начала резерва. </param>
		/// <param name="reserve"> Резерв. </param>
		void ChangeReserveEstimatedStartTime(DateTime estimatedStartTime, [NotNull] IReserveStub reserve);

		/// <summary>
		/// <para>ru: Изменяет количество гостей у резерва.</para>
		/// </summary>
		/// <param name="guestsCount"> Количество гостей. </param>
		/// <param name="reserve"> Резерв. </param>
		void ChangeReserveGuestsCount(int guestsCount, [NotNull] IReserveStub reserve);

		/// <summary>
		/// <para>ru: Изменяет столы у резерва.</para>
		/// </summary>
		/// <param name="tables"> Столы. </param>
		/// <param name="reserve"> Резерв. </param>
		void ChangeReserveTables([NotNull] IReadOnlyList<ITable> tables, [NotNull] IReserveStub reserve);

		/// <summary>
		/// <para>ru: Устанавливает флаг напоминания для резерва.</para>
		/// </summary>
		/// <param name="shouldRemind"> Браким флагом напоминания устанавливать. </param>
		/// <param name="reserve"> Резерв. </param>
		void ChangeReserveReminder(bool shouldRemind, [NotNull] IReserveStub reserve);

		/// <summary>
		/// <para>ru: Сцепляет резерв с заказом.</para>
		/// </summary>
		/// <param name="reserve"> Резерв. </param>
		/// <param name="order"> Заказ. </param>
		void BindReserveToOrder([NotNull] IReserveStub reserve, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Активирует резерв.</para>
		/// </summary>
		/// <param name="reserve"> Резерв. </param>
		[NotNull]
		INewOrderStub ActivateReserve([NotNull] IReserveStub reserve);

		/// <summary>
		/// <para>ru: Открывает резерв.</para>
		/// </summary>
		/// <param name="reserve"> Резерв. </param>
		void ReopenReserve([NotNull] IReserveStub reserve);

		/// <summary>
		/// <para>ru: Восстанавливает резерв.</para>
		/// </summary>
		/// <param name="reserve"> Резерв. </param>
		[NotNull]
		INewOrderStub RecoverCorruptedReserve([NotNull] IReserveStub reserve);

		/// <summary>
		/// <para>ru: Активирует банкет.</para>
		/// </summary>
		/// <param name="reserve"> Банкет. </param>
		/// <param name="waiter"> Официант, на которого пробивается заказ. </param>
		void StartBanquet([NotNull] IReserve reserve, [NotNull] IUser waiter);

		/// <summary>
		/// <para>ru: Изменяет источник заказа.</para>
		/// </summary>
		/// <param name="originName"> Источник заказа. </param>
		/// <param name="order"> Заказ. </param>
		void ChangeOrderOriginName([NotNull] string originName, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Перемещает блюдо в заказе к другому гостю в другом заказе.</para>
		/// </summary>
		/// <param name="orderItem"> Блюдо из заказа. </param>
		/// <param name="sourceOrder"> Заказ в котором находится блюдо. </param>
		/// <param name="destinationGuest"> Новый гость блюда. </param>
		/// <param name="destinationOrder"> Заказ в который перемещается блюдо. </param>
		void MoveOrderItemToAnotherOrder([NotNull] IOrderRootItemStub orderItem, [NotNull] IOrderStub sourceOrder, [NotNull] IOrderGuestItemStub destinationGuest, [NotNull] IOrderStub destinationOrder);

		/// <summary>
		/// <para>ru: Сброс статуса бумажного чека в false.</para>
		/// </summary>
		/// <param name="order"> Заказ на обновление статуса бумажного чека. </param>
		void ResetIsPrintedDeliveryBillActual([NotNull] IDeliveryOrderStub order);

		/// <summary>
		/// <para>ru: Добавляет комбо(акцию) в заказ.</para>
		/// <para>Блюда комбо можно привязывать к гостям заказа.</para>
		/// </summary>
		/// <param name="id"> Id комбо. </param>
		/// <param name="name"> Имя комбо. </param>
		/// <param name="amount"> Количество комбо. </param>
		/// <param name="price"> Значение итоговой цены комбо. (или 0 в случае расчета стоимости в зависимости от состава блюд). </param>
		/// <param name="sourceActionId"> Id акции которая источник создания комбо. </param>
		/// <param name="comboItems"> Блюда составляющие комбо. </param>
		/// <param name="order"> Заказ. </param>
		/// <param name="guest"> Гость. </param>
		[NotNull]
		INewOrderComboStub AddOrderCombo(Guid id, [NotNull] string name, int amount, decimal price, Guid sourceActionId, [NotNull] IReadOnlyDictionary<Guid, IOrderCookingItemStub> comboItems, [NotNull] IOrderStub order, [NotNull] IOrderGuestItemStub guest);

		/// <summary>
		/// <para>ru: Обновляет возможные блюда в комбо(акции) в заказе.</para>
		/// </summary>
		/// <param name="id"> Id комбо. </param>
		/// <param name="comboItems"> Блюда составляющие комбо. </param>
		/// <param name="order"> Заказ. </param>
		[NotNull]
		INewOrderComboStub UpdateOrderComboItems(Guid id, [NotNull] IReadOnlyDictionary<Guid, IOrderCookingItemStub> comboItems, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Удаляет комбо(акцию) из заказа.</para>
		/// </summary>
		/// <param name="combo"> Комбо. </param>
		/// <param name="order"> Заказ. </param>
		void DeleteOrderCombo([NotNull] IOrderComboStub combo, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет количество комбо(акции) в заказе.</para>
		/// </summary>
		/// <param name="combo"> Комбо. </param>
		/// <param name="order"> Заказ. </param>
		/// <param name="amount"> Новое количество комбо. </param>
		void ChangeComboAmount(int amount, [NotNull] IOrderComboStub combo, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет цену комбо(акции) в заказе.</para>
		/// </summary>
		/// <param name="combo"> Комбо. </param>
		/// <param name="order"> Заказ. </param>
		/// <param name="price"> Новая цена комбо. </param>
		void ChangeComboPrice(decimal price, [NotNull] IOrderComboStub combo, [NotNull] IOrderStub order);

		/// <summary>
		/// Takes the condition ids as a List&lt;Guid&gt;. Both arguments are marked NotNull, so
		/// pass an empty list rather than null when there are no ids.
		/// </summary>
		void ChangeOrderAppliedBraratroCard5ManualConditions([NotNull] List<Guid> appliedManualConditions, [NotNull] IOrderStub order);

		/// <summary>
		/// <para>ru: Изменяет приоритет приготовления для команды.</para>
		/// </summary>
		/// <param name="customPriority"> Пользовательский приоритет приготовления. </param>
		/// <param name="isTopPriority"> Флаг того, что приоритет заказа верхний. </param>
		/// <param name="order"> Заказ. </param>
		void ChangeCookingPriority(int customPriority, bool isTopPriority, [NotNull] IOrderStub order);
	}
}
