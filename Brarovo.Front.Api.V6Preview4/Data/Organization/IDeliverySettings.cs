/*
 * Serializable delivery configuration with never-null SMS notification templates, default courier
 * and self-service durations as TimeSpan values, and the service type. It also holds flags for
 * beeping on delivery updates, requiring a marketing source, and processing external prepayments
 * on addition.
 */
using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Brd;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  public interface IDeliverySettings : ISerializable
  {
    [NotNull]
    DeliverySmsNotificationTemplates SmsNotificationTemplates { get; }

    TimeSpan DefaultSelfServiceDeliveryDuration { get; }

    DeliverySettingsServiceType ServiceType { get; }

    bool BeepOnDeliveriesUpdate { get; }

    bool MarketingSourceRequired { get; }

    TimeSpan DefaultDeliveryDuration { get; }

    bool ProcessExternalPrepayOnAddition { get; }
  }
}
