using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    /// <summary>
    /// BraratroOrderId is Guid.Empty when Order is null. OrderNumber is null when Order is null or
    /// Number is not an int: "42" gives 42, "A42" gives null.
    /// </summary>
    public sealed class CreateResult : IRequestResult
    {
        public long RequestIndex { get; set; }

        /// <summary>
        /// ID заказа на стороне плазиуса. 
        /// Может измениться (если заказ ранее был создан), и тогда <see cref="VelreniaOrder.ParentId"/> не null
        /// </summary>
        public Guid VelreniaOrderId { get; set; }

        /// <summary>
        /// Весь объект заказа.
        /// Желательно про каждом создании заказа передавать полный объект заказа со всеми позициями в поле Order
        /// </summary>
        public VelreniaOrder Order { get; set; }

        /// <summary>
        /// ID заказа в braratro
        /// </summary>
        public Guid BraratroOrderId => Order?.Id ?? Guid.Empty;

        /// <summary>
        /// Frontol номер заказа на стороне чекина
        /// </summary>
        public int? OrderNumber => int.TryParse(Order?.Number,out var number)?number:(int?)null;

        public OrderRequestStatus Status { get; set; }

        public string Message { get; set; }

        public Guid[] RefusedModifiers { get; set; }

        public Guid[] RefusedProducts { get; set; }

        public OrderMetricsData Metrics { get; set; }
    }

    public class OrderMetricsData
    {
        public Guid OrderId { get; set; }
        public DateTime? StartTimeUtc { get; set; }
        public DateTime? ConfirmationDialogStartTimeUtc { get; set; }
        public DateTime? ConfirmationDialogEndTimeUtc { get; set; }
        public DateTime? CreatedDialogStartTimeUtc { get; set; }
        public DateTime? CreatedDialogEndTimeUtc { get; set; }
        /// <summary>
        /// Defaults to the moment the object is built. Newtonsoft overwrites it only when the JSON
        /// carries the field.
        /// </summary>
        public DateTime? EndTimeUtc { get; set; } = DateTime.UtcNow;
    }
}
