namespace Brarovo.Front.Api.V6Preview4.Devices
{
    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    using Brarovo.Front.Api.V6Preview4.Data.Device.Settings;

    using Brarovo.Front.Api.V6Preview4.Data.Device.Results;

    /// <summary>
    /// Весы.
    /// </summary>
    public interface IScale : IDevice
    {
        /// <summary>
        /// Метод, позволяющий получить информацию о весе.
        /// </summary>
        /// <returns>Результат измерения веса.</returns>
        [NotNull]
        ScaleWeightResult MeasureWeight();
    }

    /// <summary>
    /// Фабрика создания весов.
    /// </summary>
    public interface IScaleFactory : IDeviceFactory
    {
        /// <summary>
        /// Метод создания экземпляра весов.
        /// </summary>
        /// <param name="deviceId">Уникальный идентификатор весов.</param>
        /// <param name="settings">Настройки весов.</param>
        /// <returns>Весы.</returns>
        [NotNull]
        IScale Create(System.Guid deviceId, [NotNull] DeviceSettings settings);
    }
}
