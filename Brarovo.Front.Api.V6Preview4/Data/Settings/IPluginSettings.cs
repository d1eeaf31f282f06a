namespace Brarovo.Front.Api.V6Preview4.Data.Settings
{
    using System;
    using System.Collections.Generic;

    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    /// <summary>
    ///     Provides access to plugin settings.
    /// </summary>
    [PublicAPI]
    public interface IPluginSettings
    {
        /// <summary>
        /// Gets plugin key.
        /// </summary>
        [PublicAPI]
        Guid PluginKey { get; set; }

        /// <summary>
        /// ID of the entity on which the setting is set (null if settings don't refer to any entity).
        /// </summary>
        [PublicAPI]
        Guid? BoundEntityId { get; set; }

        /// <summary>
        /// Gets settings schema version.
        /// </summary>
        [PublicAPI]
        int Version { get; set; }

        /// <summary>
        /// Gets display name (null in other cases).
        /// </summary>
        [PublicAPI]
        string DisplayName { get; set; }

        /// <summary>
        /// Returns value of item with specified key.
        /// </summary>
        /// <typeparam name="TSetting">Type of setting to return.</typeparam>
        /// <typeparam name="TValue"> Type of value to be returned in Value property of setting.</typeparam>
        /// <param name="key">Item key.</param>
        /// <returns>Item value of type TValue.</returns>
        [PublicAPI]
        [Pure]
        TValue TryGetValue<TSetting, TValue>(string key) where TSetting : BaseSetting<TValue>;

        /// <summary>
        /// Returns value of item with specified key.
        /// </summary>
        /// <typeparam name="TValue"> Type of value.</typeparam>
        /// <param name="key">Item key.</param>
        /// <returns>Item value.</returns>
        [PublicAPI]
        [Pure]
        TValue TryGetValue<TValue>(string key);

        /// <summary>
        /// Gets setting with specified type (TSetting) and key.
        /// </summary>
        /// <typeparam name="TSetting">Type of setting to return.</typeparam>
        /// <param name="key">Setting key.</param>
        /// <returns>Setting of type TSetting.</returns>
        [PublicAPI]
        [Pure]
        TSetting TryGetSetting<TSetting>(string key) where TSetting : class, ISetting;

        /// <summary>
        /// Gets list of all settings.
        /// </summary>
        /// <returns>List of settings.</returns>
        [PublicAPI]
        [Pure]
        IList<ISetting> GetSettings();
    }
}
