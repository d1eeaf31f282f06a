using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
	/// <summary>
	/// Исключение вызывается при попытке использовать заказ без выбранного типа.
	/// </summary>
	[Serializable, PublicAPI]
	public sealed class OrderWithoutTypeException : EntityUsingException
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="entityId">Идентификатор неактивной сущности, с которой была попытка взаимодействия.</param>
		[PublicAPI]
		public OrderWithoutTypeException(Guid entityId) : base(entityId)
		{
		}

		/// <summary>
		/// Конструктор с форматированием сообщения ошибки.
		/// </summary>
		/// <param name="entityId">Идентификатор неактивной сущности, с которой была попытка взаимодействия.</param>
		/// <param name="messageFormat">Шаблон сообщения об ошибке.</param>
		/// <param name="args">Форматируемые аргументы.</param>
		[PublicAPI]
		public OrderWithoutTypeException(Guid entityId, string messageFormat, params object[] args) : base(entityId, messageFormat, args)
		{
		}

		/// <summary>
		/// Конструктор с указанием сообщения ошибки и исключения-первопричины.
		/// </summary>
		/// <param name="entityId">Идентификатор неактивной сущности, с которой была попытка взаимодействия.</param>
		/// <param name="message">Сообщение об ошибке.</param>
		/// <param name="innerException">Исключение-первопричина.</param>
		[PublicAPI]
		public OrderWithoutTypeException(Guid entityId, string message, Exception innerException) : base(entityId, message, innerException)
		{
		}

		/// <summary>
		/// Конструктор для десериализации
		/// </summary>
		private OrderWithoutTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
