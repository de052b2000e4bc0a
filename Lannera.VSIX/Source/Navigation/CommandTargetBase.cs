using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.TextManager.Interop;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Aspects;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Lannera.VSIX.Source.Navigation
{
    abstract class CommandTargetBase<TCommandEnum> :
        IOleCommandTarget where TCommandEnum : struct, IComparable
    {
        [Inject]
        private ILicenseService _licenseService { get; set; }

        private IOleCommandTarget _nextCommandTarget;
        protected readonly IWpfTextView TextView;

        private static Converter<TCommandEnum, UInt32> ConvertCommandId = e => Convert.ToUInt32(e, CultureInfo.InvariantCulture);

        public CommandTargetBase(
               IVsTextView adapter,
               IWpfTextView textView,
               params TCommandEnum[] commandIds) :
            this(adapter, textView, typeof(TCommandEnum).GUID,
                 Array.ConvertAll(commandIds, ConvertCommandId)) { }

        public CommandTargetBase(IVsTextView adapter,
                                 IWpfTextView textView,
                                 Guid commandGroup,
                                 params UInt32[] commandIds)
        {
            CommandGroup = commandGroup;
            CommandIds = new ReadOnlyCollection<UInt32>(commandIds);

            TextView = textView;


            Dispatcher.CurrentDispatcher.InvokeAsync(() =>
            {
                ErrorHandler.ThrowOnFailure(adapter.AddCommandFilter(this,
                                            out _nextCommandTarget));
            }, DispatcherPriority.ApplicationIdle);



        }

        // CommandGroup and CommandId are exposed so the code that instantiates 
        // the derived commands can access these IDs
        public Guid CommandGroup { get; set; }

        public ReadOnlyCollection<UInt32> CommandIds { get; private set; }

        // This sample provides command exec/query class extensibility
        // Each extension can override these Execute/IsEnabled methods 
        // and provide a specific derived behavior
        protected abstract Boolean Execute(TCommandEnum commandId,
                                           UInt32 nCmdexecopt,
                                           IntPtr pvaIn,
                                           IntPtr pvaOut);

        protected virtual Boolean IsEnabled()
        {
            return _licenseService.IsValid(); 
        }

        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            if (pguidCmdGroup == CommandGroup && CommandIds.Contains(nCmdID))
            {
                var commandHandled = Execute((TCommandEnum)(Object)(int)nCmdID,
                                            nCmdexecopt, pvaIn, pvaOut);
                if (commandHandled)
                {
                    // If the command has been handled, just return
                    return VSConstants.S_OK;
                }
            }
            // This command has not been handled, so it needs to be forwarded 
            // to the next Exec method of the chain
            return _nextCommandTarget.Exec(ref pguidCmdGroup, nCmdID,
                                           nCmdexecopt, pvaIn, pvaOut);
        }

        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds,
                               OLECMD[] prgCmds, System.IntPtr pCmdText)
        {
            if (pguidCmdGroup != CommandGroup)
            {
                return _nextCommandTarget.QueryStatus(ref pguidCmdGroup, cCmds,
                                                      prgCmds, pCmdText);
            }
            // We look through all the commands it supports
            for (int n = 0; n < cCmds; n++)
            {
                // We only change the status of our custom commands
                if (CommandIds.Contains(prgCmds[n].cmdID))
                {
                    if (IsEnabled())
                    {
                        // Command is composite, supported and enabled
                        prgCmds[n].cmdf = (UInt32)
                                          (OLECMDF.OLECMDF_SUPPORTED | OLECMDF.OLECMDF_ENABLED);
                        return VSConstants.S_OK;
                    }
                    else
                    {
                        // Command is unavailable, but is supported
                        prgCmds[n].cmdf = (UInt32)OLECMDF.OLECMDF_SUPPORTED;
                    }
                }
            }
            // If we did not handle the command, then make sure to forward the request 
            // to the next module otherwise the standard Visual Studio commands (Cut, Copy ...)
            // will not be possible.
            return _nextCommandTarget.QueryStatus(ref pguidCmdGroup, cCmds,
                                                  prgCmds, pCmdText);
        }
    }
}
