namespace Brarovo.Front.Api.V6Preview4 {
	using System;

	/// <summary>
	/// Не содержимое.
	/// </summary>
	[Serializable]
	public struct VoidValue : IEquatable<VoidValue> {
		/// <summary>
		/// Экземпляр по умолчанию.
		/// </summary>
		public static VoidValue Default {
			get {
				// The struct has no fields, so this equals new VoidValue() and every other
				// instance.
				return new VoidValue();
			}
		}

		/// <summary>
		/// Равенство с <see cref="VoidValue"/>. Всегда возвращает <c>true</c>.
		/// </summary>
		/// <param name="other">Параметр <see cref="VoidValue"/>, под которым определяется значение по умолчанию.</param>
		/// <returns><c>true</c></returns>
		public bool Equals(VoidValue other) {
			// With no state to compare, every pair of instances is equal.
			return true;
		}

		/// <summary>
		/// Равенство с объектом.
		/// </summary>
		/// <param name="obj">Анализируемый объект.</param>
		/// <returns>Результат сопоставления объекта и значения <see cref="VoidValue"/> по умолчанию.</returns>
		public override bool Equals(object obj) {
			// True only for a boxed VoidValue. Null or any other type gives false.
			return obj is VoidValue;
		}

		/// <summary>
		/// Хэш-код всех экземпляров <see cref="VoidValue"/>.
		/// </summary>
		/// <returns>Целое число.</returns>
		public override int GetHashCode() {
			// The constant hash stays consistent with Equals, which treats all instances as equal.
			return 0;
		}

		/// <summary>
		/// Поэлементное равенство <see cref="VoidValue"/>. Всегда возвращает <c>true</c>.
		/// </summary>
		/// <param name="first">Первый элемент сопоставления.</param>
		/// <param name="second">Второй элемент сопоставления.</param>
		/// <returns>Результат сопоставления.</returns>
		public static bool operator ==(VoidValue first, VoidValue second) {
			return true;
		}

		/// <summary>
		/// Поэлементное неравенство <see cref="VoidValue"/>. Всегда возвращает <c>false</c>.
		/// </summary>
		/// <param name="first">Первый элемент сопоставления.</param>
		/// <param name="second">Второй элемент сопоставления.</param>
		/// <returns>Результат сопоставления.</returns>
		public static bool operator !=(VoidValue first, VoidValue second) {
			// Defined through ==, so this always returns false.
			return !(first == second);
		}
	}
}
