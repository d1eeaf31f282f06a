using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    /// <summary>
    /// Запрос на чекин
    /// </summary>
    public sealed class CheckinRequest : IRequest
    {
        /// <summary>
        /// Данные пользователя
        /// </summary>
        public VelreniaUserProfile UserProfile { get; set; }

        /// <summary>
        /// Id заказа (для чекина на заказ) или RPK (для регистрации в программе лояльности)
        /// </summary>
        public string TargetId { get; set; }

        /// <summary>
        /// TimeCreated and Index have no doc comments here. Index is the only numeric field that
        /// ToString logs.
        /// </summary>
        public DateTime TimeCreated { get; set; }
        public long Index { get; set; }

        /// <summary>
        /// Требуемый флоу для чекина
        /// </summary>
        public FlowType? FlowType { get; set; }

        /// <summary>
        /// A null UserProfile or FlowType prints as an empty value instead of throwing, so partly
        /// filled requests can still be logged.
        /// </summary>
        public override string ToString() =>
            $"Idx: {Index}, {nameof(FlowType)}: {FlowType}, {nameof(TargetId)}: {TargetId}, UserId: {UserProfile?.UserId}";
    }
}
