namespace Brarovo.Front.Api.V6Preview4.Devices
{
    using System;
    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
    using Brarovo.Front.Api.V6Preview4.Data.Device.Results;
    using Brarovo.Front.Api.V6Preview4.Data.Device.Settings;

    /// <summary>
    /// Интерфейс устройства.
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Уникальный идентификатор устройства.
        /// </summary>
        Guid DeviceId { get; }

        /// <summary>
        /// Имя устройства.
        /// </summary>
        [NotNull]
        string DeviceName { get; }

        /// <summary>
        /// Методы, используемые для получения информации об устройстве.
        /// </summary>
        /// <returns>Информацию об устройстве.</returns>
        [NotNull]
        DeviceInfo GetDeviceInfo();

        /// <summary>
        /// Запуск работы устройства.
        /// </summary>
        void Start();

        /// <summary>
        /// Остановка работы устройства.
        /// </summary>
        void Stop();
        
        /// <summary>
        /// Применение новых настроек устройства.
        /// </summary>
        /// <param name="settings">Настройки.</param>
        void Setup([NotNull] DeviceSettings settings);
        
        /// <summary>
        /// Метод освобождения устройства от физического подключения.
        /// </summary>
        void RemoveDevice();
    }

    /// <summary>
    /// Базовая фабрика создания устройств.
    /// </summary>
    public interface IDeviceFactory
    {
        /// <summary>
        /// Код, позволяющий однозначно определить тип устройства.
        /// </summary>
        [NotNull]
        string CodeName { get; }

        /// <summary>
        /// Настройки устройства, заполненные значениями по-умолчанию.
        /// </summary>
        [NotNull]
        DeviceSettings DefaultDeviceSettings { get; }
    }
}
