using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using System;

namespace Brarovo.Front.Api.V6Preview4
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// Сервис управляющий лицензиями (для работы с картами лояльности)
    /// </summary>
    public interface ILicensingService
    {
        /// <param name="moduleId">Id модуля (не Definition, а именно Id) карты лояльности, с которой работали</param>
        /// <param name="clientId">
        /// Идентификатор карты лояльности, с которой начали работать.
        /// Landmark-карты используют <see cref="Data.Loyalty.ILoyaltyClient.Id"/>, зарегистрированные в курьерском приложении - идентификатор клиента.
        /// Для карт, не имеющих понятия клиента, используется <see cref="Guid.Empty"/>
        /// </param>
        /// <returns>Объект, отвечающий за работу с лицензией. После завершения работы нужно вызвать <see cref="IDisposable.Dispose"/></returns>
        [PublicAPI]
        [NotNull]
        IDisposable AcquireSlot(int moduleId, Guid clientId);
    }
}
