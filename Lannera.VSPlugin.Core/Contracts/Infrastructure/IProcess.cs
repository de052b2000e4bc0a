/*
 * Process abstraction whose members largely follow System.Diagnostics.Process, including its
 * DataReceivedEventHandler output event. It adds IsRunning, GracefullyClose and a HasExited method
 * instead of a property.
 */
using System;
using System.Diagnostics;

namespace Lannera.VSPlugin.Core.Contracts.Infrastructure
{
    public interface IProcess
    {
        event EventHandler Exited;

        event DataReceivedEventHandler OutputDataReceived;

        void Start();

        bool HasExited();

        bool IsRunning();

        void GracefullyClose();

        int GetExitCode();

        void Dispose();

        void BeginOutputReadLine();

        void BeginErrorReadLine();

        void Kill();

        void WaitForExit();

        void Refresh();

        string ReadStandardErrorToEnd();
    }
}
