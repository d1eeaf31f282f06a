using System;
using System.Collections.Generic;
using System.Linq;


namespace Brarovo.Front.Api.V6Preview4.Data.Settings {
    /// <summary>Параметры плагина.</summary>
    [Serializable]
    public sealed class PluginSettings : IPluginSettings {
        /// <summary>Список параметров.</summary>
        private readonly List<ISetting> settings;

        /// <summary>Уникальный, неизменный идентификатор плагина.</summary>
        public Guid PluginKey { get; set; }

        /// <summary>Идентификатор сущности, с которой связан плагин.</summary>
        public Guid? BoundEntityId { get; set; }

        /// <summary>Версия сохраненных настроек плагина. Является устаревшим, использовать поле Version соответствующих объектов данных.</summary>
        public int Version { get; set; }

        /// <summary>Отображаемое имя плагина.</summary>
        public string DisplayName { get; set; }

        /// <summary>Инициализация параметров плагина.</summary>
        /// <param name="pluginKey">Уникальный, неизменный идентификатор плагина.</param>
        /// <param name="boundEntityId">Идентификатор сущности, с которой связан плагин.</param>
        /// <param name="version">Версия сохраненных настроек.</param>
        /// <param name="settings">Параметры.</param>
        public PluginSettings(Guid pluginKey, Guid? boundEntityId, int version, List<ISetting> settings) {
            // DisplayName is not set here and stays null until assigned.
            PluginKey = pluginKey;
            BoundEntityId = boundEntityId;
            Version = version;
            // Keeps the caller's list, not a copy, so later changes to it show through. It must
            // not be null, because each lookup calls SingleOrDefault on it, which throws
            // ArgumentNullException for a null source.
            this.settings = settings;
       }

        /// <summary>Попытаться получить параметр по ключу.</summary>
        /// <param name="key">Ключ параметра, который нужно получить.</param>
        /// <typeparam name="TSetting">Тип параметра, который должен быть получен.</typeparam>
        /// <typeparam name="TValue">Тип значения параметра.</typeparam>
        /// <returns>Параметр, соответствующий запрошенному ключу и типу. В случае ошибки класса, реализующего интерфейс, или несоответствия параметров будет возвращено значение default(TSetting).</returns>
        public TValue TryGetValue<TSetting, TValue>(string key) where TSetting : BaseSetting<TValue> {
            // Keys compare with string ==, which is ordinal and case-sensitive, so "Port" and
            // "port" are different keys. Two settings with one key make SingleOrDefault throw
            // InvalidOperationException; a missing key or another setting type gives null.
            var setting = settings.SingleOrDefault(m => m.Key == key) as TSetting;
            // A missing key and a stored default look the same: for an int TValue, both return 0.
            if (setting == null) return default(TValue);

            return setting.Value;
        }

        /// <summary>Попытаться получить параметр по ключу.</summary>
        /// <param name="key">Ключ параметра, который нужно получить.</param>
        /// <typeparam name="TValue">Тип значения параметра.</typeparam>
        /// <returns>Параметр, соответствующий запрошенному ключу и типу. В случае ошибки класса, реализующего интерфейс, или несоответствия параметров будет возвращено значение default(TValue).</returns>
        public TValue TryGetValue<TValue>(string key) {
            // Generic classes are not variant, so a BaseSetting<int> is not found by
            // TryGetValue<long>, which then yields default.
            var setting = settings.SingleOrDefault(m => m.Key == key) as BaseSetting<TValue>;
            if (setting == null) return default(TValue);

            return setting.Value;
        }

        /// <summary>Попытаться получить параметр по ключу.</summary>
        /// <param name="key">Ключ параметра, который нужно получить.</param>
        /// <typeparam name="TSetting">Тип параметра.</typeparam>
        /// <returns>Параметр, соответствующий запрошенному ключу и типу. В случае несоответствия параметров будет возвращено значение default(TSetting).</returns>
        public TSetting TryGetSetting<TSetting>(string key) where TSetting : class, ISetting {
            // Same lookup rules as TryGetValue: duplicate keys throw, and missing keys or
            // mismatched types return null.
            var setting = settings.SingleOrDefault(m => m.Key == key) as TSetting;
            if (setting == null) return null;

            return setting;
        }

        /// <summary>Получить список параметров.</summary>
        /// <returns>Список параметров.</returns>
        public IList<ISetting> GetSettings() {
            // Returns the live list, so callers can add or remove settings, and the lookups above
            // will see those changes.
            return settings;
        }
    }
}
