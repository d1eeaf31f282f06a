using System;

using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;


namespace Brarovo.Front.Api.V6Preview4.Data.Settings {
    /// <summary>Чекбокс.</summary>
    [Serializable]
    public sealed class CheckBox : BaseSetting<bool> {
        /// <summary>Инициализация параметра.</summary>
        /// <param name="key">Идентификатор параметра.</param>
        /// <param name="value">Значение.</param>
        /// <param name="labelText">Название параметра.</param>
        /// <param name="isReadonly">Указывает, является ли значение параметра только для чтения.</param>
        public CheckBox([NotNull] string key, bool value, [NotNull] string labelText, bool isReadonly) : base(key, value, labelText, isReadonly) { }
    }
}
