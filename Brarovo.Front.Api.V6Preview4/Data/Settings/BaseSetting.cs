using System;

using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;


namespace Brarovo.Front.Api.V6Preview4.Data.Settings {
    /// <summary>Базовый класс параметра.</summary>
    [Serializable]
    public abstract class BaseSetting<T> : ISetting {
        /// <summary>Уникальный идентификатор параметра.</summary>
        public string Key { get; set; }

        /// <summary>Текущее значение параметра.</summary>
        public T Value { get; set; }

        /// <summary>Название параметра.</summary>
        public string LabelText { get; set; }

        /// <summary>Указывает, является ли значение параметра только для чтения.</summary>
        public bool IsReadonly { get; set; }

        /// <summary>Инициализация параметра.</summary>
        /// <param name="key">Идентификатор параметра.</param>
        /// <param name="value">Значение.</param>
        /// <param name="labelText">Название параметра.</param>
        /// <param name="isReadonly">Указывает, является ли значение параметра только для чтения.</param>
        protected BaseSetting([NotNull] string key, T value, [NotNull] string labelText, bool isReadonly) {
            // Key and labelText are checked only here, and the public setters accept null later.
            // Value is not checked, so a null T is allowed.
            if (key == null) {
                throw new ArgumentNullException("key");
            }

            if (labelText == null) {
                throw new ArgumentNullException("labelText");
            }

            Key = key;
            Value = value;
            LabelText = labelText;
            IsReadonly = isReadonly;
        }
    }
}
