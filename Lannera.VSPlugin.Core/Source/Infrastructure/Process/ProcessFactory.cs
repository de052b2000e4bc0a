/*
 * Builds ProcessWrapper instances around System.Diagnostics.Process objects that are configured
 * but not started, so callers must call Start themselves. The plain variants hide the window and
 * redirect standard output and error for reading. The Debug variants redirect only standard input.
 * Every variant sets UseShellExecute to false, which redirection requires, and sets
 * EnableRaisingEvents so that Exited fires.
 */
namespace Lannera.VSPlugin.Core.Source.Infrastructure.Process
{
    #region

    using Contracts.Infrastructure;
    using System.Diagnostics;

    #endregion

    public class ProcessFactory : IProcessFactory
    {
        public IProcess CreateProcess(string fileName, string arguments)
        {
            // A null working directory makes the child start in this process's current directory.
            return CreateProcess(fileName, arguments, null);
        }

        public IProcess CreateProcessDebug(string fileName, string arguments)
        {
            return CreateProcessDebug(fileName, arguments, null);
        }

        public IProcess CreateProcess(string fileName, string arguments, string workingDirectory)
        {
            return new ProcessWrapper(new System.Diagnostics.Process
            {
                StartInfo =
                {
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    FileName = fileName,
                    Arguments = arguments,
                    WorkingDirectory = workingDirectory,
                    RedirectStandardInput = true,
                    UseShellExecute = false
                },
                EnableRaisingEvents = true
            });
        }

        /// <summary>
        /// Output and error are not redirected here, so calling BeginOutputReadLine or
        /// BeginErrorReadLine on these processes throws InvalidOperationException.
        /// </summary>
        public IProcess CreateProcessDebug(string fileName, string arguments, string workingDirectory)
        {
            return new ProcessWrapper(new System.Diagnostics.Process
            {
                StartInfo =
                {
                    FileName = fileName,
                    Arguments = arguments,
                    WorkingDirectory = workingDirectory,
                    RedirectStandardInput = true,
                    UseShellExecute = false
                },
                EnableRaisingEvents = true
            });
        }
    }
}
