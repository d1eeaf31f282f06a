namespace Brarovo.Front.Api.V6Preview4.Data.Settings
{
    /// <summary>
    /// Provides access to plugin setting item.
    /// </summary>
    public interface ISetting
    {
        /// <summary>
        /// Gets setting key.
        /// </summary>
        string Key { get; }
    }
}
