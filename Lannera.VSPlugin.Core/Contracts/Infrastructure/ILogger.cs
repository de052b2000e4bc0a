/*
 * Logging contract with five levels: Info, Debug, Warn, Error and Fatal. Each level offers the
 * same overloads: an object, a string, a string with an exception, a deferred Func<string> message
 * and a format string with arguments. Each level also has an IsXEnabled flag that callers can
 * check before building a costly message.
 */
using System;

namespace Lannera.VSPlugin.Core.Contracts.Infrastructure
{
    public interface ILogger
    {
        bool IsInfoEnabled { get; }

        bool IsDebugEnabled { get; }

        bool IsWarnEnabled { get; }

        bool IsErrorEnabled { get; }

        bool IsFatalEnabled { get; }

        void Info(object message);

        void Info(string message);

        void Info(string message, Exception exception);

        /// <summary>
        /// The Func overload passes a message factory rather than a finished string, so an
        /// implementation can skip building text for a disabled level.
        /// </summary>
        void Info(Func<string> messageFunc);

        void InfoFormat(string format, params object[] args);

        void Debug(object message);

        void Debug(string message);

        void Debug(string message, Exception exception);

        void Debug(Func<string> messageFunc);

        void DebugFormat(string format, params object[] args);

        void Warn(object message);

        void Warn(string message);

        void Warn(string message, Exception exception);

        void Warn(Func<string> messageFunc);

        void WarnFormat(string format, params object[] args);

        void Error(object message);

        void Error(string message);

        void Error(string message, Exception exception);

        void Error(Func<string> messageFunc);

        void ErrorFormat(string format, params object[] args);

        void Fatal(object message);

        void Fatal(string message);

        void Fatal(string message, Exception exception);

        void Fatal(Func<string> messageFunc);

        void FatalFormat(string format, params object[] args);
    }
}
