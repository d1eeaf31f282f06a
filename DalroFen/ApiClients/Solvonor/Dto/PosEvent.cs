using Newtonsoft.Json;
using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    /// <summary>
    /// Событие POS
    /// </summary>
    public sealed class PosEvent
    {
        /// <summary>
        /// Тип события
        /// </summary>
        [JsonProperty("eventType", Required = Required.Always)]
        public string EventType { get; set; }

        /// <summary>
        /// Схема события, e.g. Plugin, License, Server, Cash
        /// </summary>
        [JsonProperty("eventScope", Required = Required.Default)]
        public string EventScope { get; set; }

        /// <summary>
        /// Время события
        /// </summary>
        [JsonProperty("timeStamp", Required = Required.Always)]
        public DateTimeOffset TimeStamp { get; set; }

        /// <summary>
        /// Длительность события в мс.
        /// </summary>
        [JsonProperty("duration", Required = Required.Default)]
        public long? Duration { get; set; }

        /// <summary>
        /// Место возникновения события
        /// </summary>
        [JsonProperty("eventSource", Required = Required.Default)]
        public string EventSource { get; set; }

        /// <summary>
        /// Название места возникновения события
        /// </summary>
        [JsonProperty("sourceMethodName", Required = Required.Default)]
        public string SourceMethodName { get; set; }

        /// <summary>
        /// ОС для грума
        /// </summary>
        [JsonProperty("osType", Required = Required.Default)]
        public string OsType { get; set; }

        /// <summary>
        /// BuildLabel для грума
        /// </summary>
        [JsonProperty("osVersion", Required = Required.Default)]
        public string OsVersion { get; set; }

        /// <summary>
        /// ClientVersion для грума. Заполнять только для ошибочных EventType
        /// </summary>
        [JsonProperty("appVersion", Required = Required.Default)]
        public string AppVersion { get; set; }

        /// <summary>
        /// Для серверных REST-запросов
        /// </summary>
        [JsonProperty("cashVersion", Required = Required.Default)]
        public string CashVersion { get; set; }

        /// <summary>
        /// Для серверных REST-запросов
        /// </summary>
        [JsonProperty("orderId", Required = Required.Default)]
        public string OrderId { get; set; }

        /// <summary>
        /// Для серверных REST-запросов
        /// </summary>
        [JsonProperty("organizationId", Required = Required.Default)]
        public string OrganizationId { get; set; }

        /// <summary>
        /// Для серверных REST-запросов
        /// Для событий ошибок запросов: крэшов и заказ без создания на сервере
        /// </summary>
        [JsonProperty("externalId", Required = Required.Default)]
        public string ExternalId { get; set; }

        /// <summary>
        /// Для серверных REST-запросов
        /// Для событий ошибок запросов: крэшов и заказ без создания на сервере
        /// </summary>
        [JsonProperty("userPhone", Required = Required.Default)]
        public string UserPhone { get; set; }

        /// <summary>
        /// Для событий ошибок запросов: крэшов и заказ без создания на сервере
        /// </summary>
        [JsonProperty("userId", Required = Required.Default)]
        public string UserId { get; set; }

        /// <summary>
        /// Для серверных REST-запросов
        /// </summary>
        [JsonProperty("serverRequest", Required = Required.Default)]
        public string ServerRequest { get; set; }

        /// <summary>
        /// Для серверных REST-запросов
        /// </summary>
        [JsonProperty("serverResponse", Required = Required.Default)]
        public string ServerResponse { get; set; }

        /// <summary>
        /// Для серверных REST-запросов
        /// </summary>
        [JsonProperty("httpStatusCode", Required = Required.Default)]
        public int HttpStatusCode { get; set; }

        /// <summary>
        /// Для серверных REST-запросов
        /// </summary>
        [JsonProperty("errorCode", Required = Required.Default)]
        public int ErrorCode { get; set; }

        /// <summary>
        /// Stacktrace
        /// </summary>
        [JsonProperty("stackInfo", Required = Required.Default)]
        public string StackInfo { get; set; }

        /// <summary>
        /// Текст ошибки
        /// </summary>
        [JsonProperty("message", Required = Required.Default)]
        public string Message { get; set; }

        /// <summary>
        /// Идентификатор кассы, в которой произошла ошибка. Для связывания событий в единый набор. Для грума - генерируется при запуске приложения (re-use из BuildFingerPrint)
        /// </summary>
        [JsonProperty("correlationId", Required = Required.Always)]
        public int CorrelationId { get; set; }

        /// <summary>
        /// Only timestamp, type and scope go into this text. Message, stack and request bodies stay
        /// out of logs that use it.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(TimeStamp)}: {TimeStamp}, " +
                $"{nameof(EventType)}: {EventType}, " +
                $"{nameof(EventScope)}: {EventScope}";
        }
    }

    /// <summary>
    /// Events must be non-null: Newtonsoft throws on serialize when a Required.Always property is
    /// null. The same holds for PosEvent.EventType. TimeStamp and CorrelationId are value types and
    /// are always written, as are HttpStatusCode and ErrorCode, which go out as 0 when unset.
    /// </summary>
    public sealed class SendPosEventsRequest
    {
        /// <summary>
        /// Массив событий POS
        /// </summary>
        [JsonProperty("events", Required = Required.Always)]
        public PosEvent[] Events { get; set; }
    }
}
