/*
 * Serializable transport settings that hold a server URI string, which may be null.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  public interface ITransportSettings : ISerializable
  {
    [CanBeNull]
    string ServerUri { get; }
  }
}
