/*
 * Sends Ctrl+C to another process through kernel32. It attaches to the target's console, raises
 * the event for every process on that console, waits up to two seconds for the target to exit,
 * then detaches. RestoreConsole repeats only the detach and handler-restore steps.
 */
using System.Runtime.InteropServices;

namespace Lannera.VSPlugin.Core.Source.Utils {
    internal static class ConsoleUtils {
        private const int CTRL_C_EVENT = 0;

        [DllImport("kernel32.dll")]
        static extern bool GenerateConsoleCtrlEvent(uint dwCtrlEvent, uint dwProcessGroupId);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool AttachConsole(uint dwProcessId);

        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        static extern bool FreeConsole();

        [DllImport("kernel32.dll")]
        static extern bool SetConsoleCtrlHandler(ConsoleCtrlDelegate HandlerRoutine, bool Add);

        private delegate bool ConsoleCtrlDelegate(uint CtrlType);

        internal static void SendCtrlCToConsole(System.Diagnostics.Process process) {
            if (process == null) {
                return;
            }
            if (!AttachConsole((uint)process.Id)) {
                return;
            }
            // Passing null with true makes this process ignore Ctrl+C, so the event it raises does
            // not stop it as well.
            SetConsoleCtrlHandler(null, true);
            GenerateConsoleCtrlEvent(CTRL_C_EVENT, 0);
            process.WaitForExit(2000);
            FreeConsole();
            SetConsoleCtrlHandler(null, false);
        }

        internal static void RestoreConsole() {
            FreeConsole();
            SetConsoleCtrlHandler(null, false);
        }
    }
}
