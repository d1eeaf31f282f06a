using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Исключение вызывается при попытке добавить в заказ неактивный товар.
    /// </summary>
    [Serializable]
    public sealed class CannotAddInactiveProductException : ConstraintViolationException
    {
        private readonly IProduct product;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="product">Неактивный товар, который нельзя добавить в заказ.</param>
        public CannotAddInactiveProductException([NotNull] IProduct product)
            : base("Product “{0}” ({1}) is inactive. Only active products can be added to order.", product.Name, product.Id)
        {
            // The base call reads product.Name and product.Id before this assignment runs, so a
            // null product throws NullReferenceException there and is never stored.
            this.product = product;
        }

        #region deserialization constructor

        /// <summary>
        /// The runtime calls this constructor by its signature when deserializing, so it stays even
        /// though nothing in this file calls it.
        /// </summary>
        private CannotAddInactiveProductException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Товар, который нельзя добавить в заказ.
        /// </summary>
        [NotNull]
        [PublicAPI]
        public IProduct Product
        {
            get { return product; }
        }

        #endregion
    }
}
