using System;

namespace App.Records {
	/// <summary>
	/// Структура описывающая объект.
	/// </summary>
	internal struct RecordInfo {
		/// <summary>
		/// Глобальный уникальный идентификатор текущей записи.
		/// </summary>
		public Guid Id;

		/// <summary>
		/// Имя
		/// Наименование объекта
		/// </summary>
		public string Name;

		/// <summary>
		/// Описание
		/// </summary>
		public string Description;

		/// <summary>
		/// Владелец
		/// </summary>
		public string Owner;

		/// <summary>
		/// Запись включена
		/// </summary>
		public bool IsEnabled;

		/// <summary>
		/// Запись скрыта
		/// </summary>
		public bool IsHidden;

	}
}
