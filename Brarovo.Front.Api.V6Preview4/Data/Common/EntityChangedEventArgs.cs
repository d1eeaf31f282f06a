using System;

using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;


namespace Brarovo.Front.Api.V6Preview4.Data.Common {
    /// <summary>Данные для события «Изменение сущности».</summary>
    /// <typeparam name="T">Тип сущности, сведения о которой передаются.</typeparam>
    [Serializable]
    public struct EntityChangedEventArgs<T> where T : class, IEntity {
        /// <summary>Сущность, сведения о которой передаются.</summary>
        [PublicAPI, NotNull]
        public T Entity { get; }

        /// <summary>Тип операции, в результате которой возникло событие.</summary>
        [PublicAPI]
        public EntityEventType EventType { get; }

        /// <summary>Данные для события «Изменение сущности».</summary>
        /// <param name="entity">Сущность, сведения о которой передаются.</param>
        /// <param name="eventType">Тип операции, в результате которой возникло событие.</param>
        public EntityChangedEventArgs([NotNull] T entity, EntityEventType eventType) {
            // Only this constructor enforces a non-null Entity; a
            // default(EntityChangedEventArgs<T>) value skips it and carries a null Entity.
            if (entity == null) {
                throw new ArgumentNullException(nameof(entity));
            }

            // Both values are fixed here, because the properties are get-only and cannot change
            // afterwards.
            Entity = entity;
            EventType = eventType;
        }
    }
}
