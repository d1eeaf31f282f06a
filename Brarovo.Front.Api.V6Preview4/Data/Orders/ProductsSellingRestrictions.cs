using System.Collections.Generic;

using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;


namespace Brarovo.Front.Api.V6Preview4.Data.Orders {
    /// <summary>Результат проверки на выборку продукции с остатками, возможность добавления в заказ.</summary>
    [System.Serializable]
    public sealed class ProductsSellingRestrictions {
        /// <summary>
        /// Both fields are readonly and set once by the constructor. MinimumItemAmount and
        /// MaximumItemAmount are published constants only; nothing in this class checks amounts
        /// against them.
        /// </summary>
        private readonly ProductsSellingPossibility checkResult;
        private readonly Dictionary<IProduct, decimal> productsExceedRemainingAmounts;

        /// <summary>Результат проверки.</summary>
        [PublicAPI]
        public ProductsSellingPossibility CheckResult {
            get { return checkResult; }
        }

        /// <summary>Продукты, количество которых превышает остаток, вместе с дельтой и типом ограничения.</summary>
        [PublicAPI]
        public Dictionary<IProduct, decimal> ProductsExceedRemainingAmounts {
            // Returns the stored instance itself, so callers can modify the dictionary held here.
            get { return productsExceedRemainingAmounts; }
        }

        /// <summary>
        /// Минимальное количество продукта, которое может быть продано или добавлено в заказ операцией изменения количества позиции заказа.
        /// </summary>
        /// <remarks>
        /// Данное ограничение действует в соответствии со значением параметра сервера “Продавать позицию фиксированного количества”,
        /// которое определяется параметрами единицы измерения продукта.
        /// </remarks>
        [PublicAPI]
        public const decimal MinimumItemAmount = 0.001m;

        /// <summary>
        /// Максимальное количество продукта, которое может быть продано или добавлено в заказ операцией изменения количества позиции заказа.
        /// </summary>
        /// <remarks>
        /// Данное ограничение действует в соответствии со значением параметра сервера “Продавать позицию фиксированного количества”,
        /// которое определяется параметрами единицы измерения продукта.
        /// </remarks>
        [PublicAPI]
        public const decimal MaximumItemAmount = 999.999m;

        /// <summary>
        /// The dictionary reference is kept as passed, not copied, so later changes by the caller
        /// show through ProductsExceedRemainingAmounts. Null is accepted for it as well.
        /// </summary>
        public ProductsSellingRestrictions(ProductsSellingPossibility checkResult, Dictionary<IProduct, decimal> productsExceedRemainingAmounts) {
            this.productsExceedRemainingAmounts = productsExceedRemainingAmounts;
            this.checkResult = checkResult;
        }
    }
}
