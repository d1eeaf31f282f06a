using System;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4
{
    /// <summary>
    /// Сервис для записи логов
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// Запись сообщения уровня INFO
        /// </summary>
        /// <param name="message">Сообщение</param>
        [PublicAPI]
        void Info([NotNull] string message);

        /// <summary>
        /// Запись сообщения уровня INFO
        /// </summary>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:System.String.Format(System.String,System.Object)"/> method to 
        /// replace the format item in the format string with the
        /// string representation of a corresponding object argument.
        /// </para>
        /// </remarks>
        /// <param name="format">Строка с параметрами в формате .NET</param>
        /// <param name="arg">Массив объектов, вставляемых в строку с параметрами</param>
        [PublicAPI, StringFormatMethod("format")]
        void InfoFormat([NotNull] string format, object arg);

        /// <summary>
        /// Запись сообщения уровня INFO
        /// </summary>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:System.String.Format(System.String,System.Object)"/> method to 
        /// replace the format item in the format string with the
        /// string representation of a corresponding object argument.
        /// </para>
        /// </remarks>
        [PublicAPI, StringFormatMethod("format")]
        void InfoFormat([NotNull] string format, object arg0, object arg1);

        /// <summary>
        /// Запись сообщения уровня INFO
        /// </summary>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:System.String.Format(System.String,System.Object)"/> method to 
        /// replace the format item in the format string with the
        /// string representation of a corresponding object argument.
        /// </para>
        /// </remarks>
        [PublicAPI, StringFormatMethod("format")]
        void InfoFormat([NotNull] string format, object arg0, object arg1, object arg2);

        /// <summary>
        /// Запись сообщения уровня INFO
        /// </summary>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:System.String.Format(System.String,System.Object)"/> method to 
        /// replace the format item in the format string with the
        /// string representation of a corresponding object argument.
        /// </para>
        /// </remarks>
        [PublicAPI, StringFormatMethod("format")]
        void InfoFormat([NotNull] string format, [NotNull] params object[] args);

        /// <summary>
        /// Запись сообщения уровня WARN
        /// </summary>
        /// <param name="message">Сообщение</param>
        [PublicAPI]
        void Warn([NotNull] string message);

        /// <summary>
        /// Запись сообщения уровня WARN
        /// </summary>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:System.String.Format(System.String,System.Object)"/> method to 
        /// replace the format item in the format string with the
        /// string representation of a corresponding object argument.
        /// </para>
        /// </remarks>
        /// <param name="format">Строка с параметрами в формате .NET</param>
        /// <param name="arg">Объекты, используемые в строке с параметрами</param>
        [PublicAPI, StringFormatMethod("format")]
        void WarnFormat([NotNull] string format, object arg);

        /// <summary>
        /// Запись сообщения уровня WARN
        /// </summary>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:System.String.Format(System.String,System.Object)"/> method to 
        /// replace the format item in the format string with the
        /// string representation of a corresponding object argument.
        /// </para>
        /// </remarks>
        [PublicAPI, StringFormatMethod("format")]
        void WarnFormat([NotNull] string format, object arg0, object arg1);

        /// <summary>
        /// Запись сообщения уровня WARN
        /// </summary>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:System.String.Format(System.String,System.Object)"/> method to 
        /// replace the format item in the format string with the
        /// string representation of a corresponding object argument.
        /// </para>
        /// </remarks>
        [PublicAPI, StringFormatMethod("format")]
        void WarnFormat([NotNull] string format, object arg0, object arg1, object arg2);

        /// <summary>
        /// Запись сообщения уровня WARN
        /// </summary>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:System.String.Format(System.String,System.Object)"/> method to 
        /// replace the format item in the format string with the
        /// string representation of a corresponding object argument.
        /// </para>
        /// </remarks>
        [PublicAPI, StringFormatMethod("format")]
        void WarnFormat([NotNull] string format, [NotNull] params object[] args);

        /// <summary>
        /// Запись сообщения уровня ERROR
        /// </summary>
        /// <param name="message">Сообщение</param>
        [PublicAPI]
        void Error([NotNull] string message);

        /// <summary>
        /// Запись сообщения уровня ERROR
        /// </summary>
        /// <param name="message">Сообщение</param>
        /// <param name="exception">Исключение</param>
        [PublicAPI]
        void Error([NotNull] string message, [NotNull] Exception exception);

        /// <summary>
        /// Запись сообщения уровня ERROR
        /// </summary>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:System.String.Format(System.String,System.Object)"/> method to 
        /// replace the format item in the format string with the
        /// string representation of a corresponding object argument.
        /// </para>
        /// </remarks>
        /// <param name="format">Строка с параметрами в формате .NET</param>
        /// <param name="arg">Объекты, используемые в строке с параметрами</param>
        [PublicAPI, StringFormatMethod("format")]
        void ErrorFormat([NotNull] string format, object arg);

        /// <summary>
        /// Запись сообщения уровня ERROR
        /// </summary>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:System.String.Format(System.String,System.Object)"/> method to 
        /// replace the format item in the format string with the
        /// string representation of a corresponding object argument.
        /// </para>
        /// </remarks>
        /// <param name="format">Строка с параметрами в формате .NET</param>
        /// <param name="arg">Объекты, используемые в строке с параметрами</param>
        [PublicAPI, StringFormatMethod("format")]
        void ErrorFormat([NotNull] string format, object arg0, object arg1);

        /// <summary>
        /// Запись сообщения уровня ERROR
        /// </summary>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:System.String.Format(System.String,System.Object)"/> method to 
        /// replace the format item in the format string with the
        /// string representation of a corresponding object argument.
        /// </para>
        /// </remarks>
        /// <param name="format">Строка с параметрами в формате .NET</param>
        /// <param name="arg">Объекты, используемые в строке с параметрами</param>
        [PublicAPI, StringFormatMethod("format")]
        void ErrorFormat([NotNull] string format, object arg0, object arg1, object arg2);

        /// <summary>
        /// Запись сообщения уровня ERROR
        /// </summary>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:System.String.Format(System.String,System.Object)"/> method to 
        /// replace the format item in the format string with the
        /// string representation of a corresponding object argument.
        /// </para>
        /// </remarks>
        /// <param name="format">Строка с параметрами в формате .NET</param>
        /// <param name="arg">Объекты, используемые в строке с параметрами</param>
        [PublicAPI, StringFormatMethod("format")]
        void ErrorFormat([NotNull] string format, [NotNull] params object[] args);
    }
}
