using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  /// <summary>
  /// Host-терминал всей раскладки.
  /// </summary>
  public interface IHostTerminal : ISerializable
  {
    /// <summary>
    /// Whether all terminals in the organization support single instance plugins.
    /// </summary>
    bool SingleInstancePluginsCompatible { get; }
  }
}
