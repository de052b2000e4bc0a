/*
 * Base for menu commands: the constructor takes the package and command-set GUID and looks up the
 * menu command service; InitializeCommand then registers a command by ID, optionally with a status
 * handler run before the menu queries its state.
 */
using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;
using Lannera.VSPlugin.Core.Annotations;

namespace Lannera.VSIX.Source.Menus
{
    abstract class MenuCommandBase
    {
        private readonly Guid _commandSet;
        protected Package _package;
        protected OleMenuCommandService _commandService;

        protected MenuCommandBase(Package package, Guid commandSet)
        {
            if (package == null)
            {
                throw new ArgumentNullException("package");
            }

            _package = package;
            _commandSet = commandSet;
            // Must follow the assignment to _package, since ServiceProvider returns that field.
            _commandService = (ServiceProvider.GetService(typeof(IMenuCommandService)) as OleMenuCommandService);
        }

        protected IServiceProvider ServiceProvider
        {
            get
            {
                return _package;
            }
        }

        /// <summary>
        /// One static slot shared by every subclass; only subclasses can set it.
        /// </summary>
        public static MenuCommandBase Instance { get; protected set; }

        protected void InitializeCommand(Int32 commandId, [NotNull] EventHandler eventHandler, EventHandler statusHandler = null)
        {
            if (eventHandler == null)
            {
                throw new ArgumentNullException("eventHandler");
            }

            // Without a command service the command is silently not registered.
            if (_commandService == null) return;

            var menuCommandID = new CommandID(_commandSet, commandId);
            var menuItem = new OleMenuCommand(eventHandler, menuCommandID);
            if (statusHandler != null)
            {
                menuItem.BeforeQueryStatus += statusHandler;
            }

            _commandService.AddCommand(menuItem);
        }
    }
}
