/*
 * Adapts a System.Diagnostics.Process to IProcess by forwarding each call and event to it. Some
 * queries that Process rejects with InvalidOperationException, such as when no process has been
 * started, are turned into fixed answers instead. The error text becomes null, the exit code
 * becomes 1 and HasExited becomes true, so a process that never started reads as finished.
 */
namespace Lannera.VSPlugin.Core.Source.Infrastructure.Process
{
    using System;
    using System.Diagnostics;
    using Contracts.Infrastructure;
    using Utils;

    public class ProcessWrapper : IProcess
    {
        /// <summary>
        /// Handlers attach directly to the wrapped Process. Exited fires only if
        /// EnableRaisingEvents was set, as ProcessFactory does.
        /// </summary>
        public event EventHandler Exited
        {
            add { _process.Exited += value; }
            remove { _process.Exited -= value; }
        }

        public event DataReceivedEventHandler OutputDataReceived
        {
            add { _process.OutputDataReceived += value; }
            remove { _process.OutputDataReceived -= value; }
        }

        public string ReadStandardErrorToEnd()
        {
            try
            {
                return _process.StandardError.ReadToEnd();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public void BeginOutputReadLine()
        {
            _process.BeginOutputReadLine();
        }

        public void Dispose()
        {
            _process.Dispose();
        }

        public void Kill()
        {
            _process.Kill();
        }

        public void WaitForExit()
        {
            _process.WaitForExit();
        }

        public int GetExitCode()
        {
            try
            {
                return _process.ExitCode;
            }
            catch (InvalidOperationException)
            {
                // When the exit code can't be read, for example while the process runs or before
                // it starts, the result is 1.
                return 1;
            }
        }

        public void GracefullyClose()
        {
            // The process is disposed right after the Ctrl+C signal, with no wait for it to exit.
            ConsoleUtils.SendCtrlCToConsole(_process);
            _process.Dispose();
        }

        public bool HasExited()
        {
            try
            {
                return _process.HasExited;
            }
            catch (InvalidOperationException)
            {
                return true;
            }
        }

        public bool IsRunning()
        {
            // Because of HasExited's fallback, a process that was never started reports false
            // here.
            return !HasExited();
        }

        public void Refresh()
        {
            _process.Refresh();
        }

        public void Start()
        {
            _process.Start();
        }

        public void BeginErrorReadLine()
        {
            _process.BeginErrorReadLine();
        }

        public ProcessWrapper(Process process)
        {
            if (process == null)
            {
                // Rejecting null here lets every member use _process without checks.
                throw new ArgumentNullException("process");
            }

            _process = process;
        }

        private readonly Process _process;
    }
}
