namespace Brarovo.Front.Api.V6Preview4.Data.Print
{
    using System.Runtime.Serialization;

    using Brarovo.Front.Api.V6Preview4.Data.Common;

    /// <summary>
    /// Принтер.
    /// </summary>
    public interface IPrinterRef : ISerializable, IEntity
    {
        /// <summary>
        /// Returns true if checks from driver should be printed.
        /// </summary>
        bool CheckIsConfigured { get; }
    }
}
