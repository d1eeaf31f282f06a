using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Исключение вызывается при попытке изменить версионную сущность состояние которой оказалось отличным от ожидаемого
    /// (то есть кто-то заранее изменил эту сущность, и её номер версии изменился).
    /// </summary>
    [Serializable]
    public sealed class EntityModifiedException : EntityUsingException
    {
        /// <summary>
        /// {0} is the runtime type's full name, {1} the expected Revision and {2} the actual
        /// version. For example, an entity expected at revision 3 but found at 5 reads "Expected
        /// version: 3, actual version: 5."
        /// </summary>
        private const string ErrorMessageFormat = "Versioned entity {0} was modified before actions execution."
                                                  + " Expected version: {1}, actual version: {2}.";

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="modifiedEntity">Ожидаемое состояние сущности</param>
        /// <param name="actualVersion">Фактическое состояние сущности</param>
        public EntityModifiedException([NotNull] IVersionedEntity modifiedEntity, int actualVersion)
            : base(modifiedEntity.Id, string.Format(ErrorMessageFormat, modifiedEntity.GetType().FullName,
                                                    modifiedEntity.Revision, actualVersion))
        {
        }

        #region deserialization constructor

        /// <summary>
        /// This class adds no fields, so restoring the base state is all deserialization needs.
        /// </summary>
        private EntityModifiedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
