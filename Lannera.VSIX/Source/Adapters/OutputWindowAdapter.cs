/*
 * Writes to, clears, shows and hides output-window panes by name. Each call looks up the pane
 * again through the package's output-window service. A static name-to-GUID table, shared by every
 * instance, lets a pane created once be found again later. WriteLine without a pane name goes to
 * the pane named by Texts.Lannera.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;

namespace Lannera.VSIX.Source.Adapters
{
    public class OutputWindowAdapter : IOutputWindow
    {
        private static readonly IDictionary<String, Guid> _outputPanes;

        static OutputWindowAdapter()
        {
            // Build is preregistered with the shell's own Build pane GUID, so it is fetched rather
            // than created.
            _outputPanes = new Dictionary<String, Guid>
                {
                    {Texts.Build, VSConstants.OutputWindowPaneGuid.BuildOutputPane_guid}
                };
        }

        public void Activate(String paneName)
        {
            GetPane(paneName).Activate();
        }

        public void WriteLine(String text)
        {
            WriteLine(text, Texts.Lannera);
        }

        public void WriteLine(String text, String paneName)
        {
            GetPane(paneName).OutputString(text + Environment.NewLine);
        }

        public void Clear(String paneName)
        {
            GetPane(paneName).Clear();
        }

        public void Hide(String paneName)
        {
            GetPane(paneName).Hide();
        }

        private static IVsOutputWindowPane GetPane(String paneName)
        {
            // Throws if no package instance is available yet.
            IServiceProvider package = VSIXPackage.Instance;
            if (package == null)
            {
                throw new InvalidOperationException(Errors.PackageServiceProviderNotExist);
            }

            var outputWindow = package.GetService(typeof(SVsOutputWindow)) as IVsOutputWindow;
            if (outputWindow == null)
            {
                throw new InvalidOperationException(Errors.OutputWindowNotExist);
            }

            Guid paneGuid;
            // A name not yet seen gets a fresh GUID and a new pane, created visible and cleared
            // with the solution; later calls with that name reuse the stored GUID.
            if (!_outputPanes.TryGetValue(paneName, out paneGuid))
            {
                paneGuid = Guid.NewGuid();
                outputWindow.CreatePane(ref paneGuid, paneName, 1, 1);

                _outputPanes[paneName] = paneGuid;
            }

            IVsOutputWindowPane pane;
            outputWindow.GetPane(ref paneGuid, out pane);

            return pane;
        }
    }
}
