using System;

using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;


namespace Brarovo.Front.Api.V6Preview4.Data.Settings {
    /// <summary>Поле ввода.</summary>
    [Serializable]
    public sealed class TextBox : BaseSetting<string> {
        ///<summary> Используется для ограничения максимальной длины строки </summary>
        public int MaxLength { get; set; }

        /// <summary>Инициализация параметра.</summary>
        /// <param name="key">Идентификатор параметра.</param>
        /// <param name="value">Значение.</param>
        /// <param name="labelText">Название параметра.</param>
        /// <param name="isReadonly">Указывает, является ли значение параметра только для чтения.</param>
        /// <param name="maxLength">Ограничение длины строки.</param>
        public TextBox([NotNull] string key, string value, [NotNull] string labelText, bool isReadonly, int maxLength) : base(key, value, labelText, isReadonly) {
            // MaxLength is only stored. Value is not trimmed or compared with it here, and zero or
            // negative limits are accepted. Value may be null, as the base does not check it.
            MaxLength = maxLength;
        }
    }
}
