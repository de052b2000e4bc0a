using System;

using NLog;

using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using ILogger = Lannera.VSPlugin.Core.Contracts.Infrastructure.ILogger;

namespace Lannera.VSPlugin.Core.Source.Infrastructure.Logging
{
    public class NLogAdapter : ILogger
    {
        private readonly Logger _logger;

        public NLogAdapter(Logger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            this._logger = logger;
        }

        public bool IsInfoEnabled
        {
            get
            {
                return this._logger.IsInfoEnabled;
            }
        }

        public bool IsDebugEnabled
        {
            get
            {
                return this._logger.IsDebugEnabled;
            }
        }

        public bool IsWarnEnabled
        {
            get
            {
                return this._logger.IsWarnEnabled;
            }
        }

        public bool IsErrorEnabled
        {
            get
            {
                return this._logger.IsErrorEnabled;
            }
        }

        public bool IsFatalEnabled
        {
            get
            {
                return this._logger.IsFatalEnabled;
            }
        }

        public void Info(object message)
        {
            if (!this.IsInfoEnabled) return;

            this._logger.Info(message);
        }

        public void Info(string message)
        {
            if (!this.IsInfoEnabled) return;

            this._logger.Info(message);
        }

        public void Info(string message, Exception exception)
        {
            if (!this.IsInfoEnabled) return;

            this._logger.Info(exception, message);
        }

        public void Info(Func<string> messageFunc)
        {
            if (!this.IsInfoEnabled) return;

            this._logger.Info(messageFunc == null ? null : messageFunc());
        }

        public void InfoFormat(string format, params object[] args)
        {
            if (!this.IsInfoEnabled) return;

            this._logger.Info(format, args);
        }

        public void Debug(object message)
        {
            if (!this.IsDebugEnabled) return;

            this._logger.Debug(message);
        }

        public void Debug(string message)
        {
            if (!this.IsDebugEnabled) return;

            this._logger.Debug(message);
        }

        public void Debug(string message, Exception exception)
        {
            if (!this.IsDebugEnabled) return;

            this._logger.Debug(exception, message);
        }

        public void Debug(Func<string> messageFunc)
        {
            if (!this.IsDebugEnabled) return;

            this._logger.Debug(messageFunc == null ? null : messageFunc());
        }

        public void DebugFormat(string format, params object[] args)
        {
            if (!this.IsDebugEnabled) return;

            this._logger.Debug(format, args);
        }

        public void Warn(object message)
        {
            if (!this.IsWarnEnabled) return;

            this._logger.Warn(message);
        }

        public void Warn(string message)
        {
            if (!this.IsWarnEnabled) return;

            this._logger.Warn(message);
        }

        public void Warn(string message, Exception exception)
        {
            if (!this.IsWarnEnabled) return;

            this._logger.Warn(exception, message);
        }

        public void Warn(Func<string> messageFunc)
        {
            if (!this.IsWarnEnabled) return;

            this._logger.Warn(messageFunc == null ? null : messageFunc());
        }

        public void WarnFormat(string format, params object[] args)
        {
            if (!this.IsWarnEnabled) return;

            this._logger.Warn(format, args);
        }

        public void Error(object message)
        {
            if (!this.IsErrorEnabled) return;

            this._logger.Error(message);
        }

        public void Error(string message)
        {
            if (!this.IsErrorEnabled) return;

            this._logger.Error(message);
        }

        public void Error(string message, Exception exception)
        {
            if (!this.IsErrorEnabled) return;

            this._logger.Error(exception, message);
        }

        public void Error(Func<string> messageFunc)
        {
            if (!this.IsErrorEnabled) return;

            this._logger.Error(messageFunc == null ? null : messageFunc());
        }

        public void ErrorFormat(string format, params object[] args)
        {
            if (!this.IsErrorEnabled) return;

            this._logger.Error(format, args);
        }

        public void Fatal(object message)
        {
            if (!this.IsFatalEnabled) return;

            this._logger.Fatal(message);
        }

        public void Fatal(string message)
        {
            if (!this.IsFatalEnabled) return;

            this._logger.Fatal(message);
        }

        public void Fatal(string message, Exception exception)
        {
            if (!this.IsFatalEnabled) return;

            this._logger.Fatal(exception, message);
        }

        public void Fatal(Func<string> messageFunc)
        {
            if (!this.IsFatalEnabled) return;

            this._logger.Fatal(messageFunc == null ? null : messageFunc());
        }

        public void FatalFormat(string format, params object[] args)
        {
            if (!this.IsFatalEnabled) return;

            this._logger.Fatal(format, args);
        }
    }
}
