/*
 * Adds Visual Studio menu commands that let the user pick an app found in the open solution, set
 * two options, and start or stop a watch on that app, with output shown in a tool window. The app
 * dictionary maps a display name to the string the watch calls take, and it is rebuilt from the
 * solution's projects whenever the combo asks for its current text or its item list. Status
 * callbacks set Enabled and Checked from the shared selection, the two option flags, and whether
 * the watch for the selected app is running. Initialize must run once to create the instance that
 * holds this state.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.ComponentModelHost;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Lannera.VSIX.UI.ToolWindow;
using Lannera.VSPlugin.Core;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Aspects;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Runtime.InteropServices;

namespace Lannera.VSIX.Source.Menus
{
	internal sealed class AppWatchWindowCommands : MenuCommandBase
	{
		public readonly static Guid CommandSet = new Guid("4d848efa-5d70-4b31-8129-4e92f4468a7c");
		public const Int32 AppWatchToolWindowCommandId = 0x0101;
		public const Int32 StartAppWatchCommandId = 0x0100;
		public const Int32 StopAppWatchCommandId = 0x0110;
		public const Int32 AppWatchWithFashionCommandId = 0x0120;
		public const Int32 AppWatchWithInspectorCommandId = 0x0130;
		public const Int32 AppComboCommandId = 0x0102;
		public const Int32 AppComboGetListCommandId = 0x0103;

		private AppWatchWindowCommands(Microsoft.VisualStudio.Shell.Package package)
			: base(package, CommandSet)
		{
			// Created up front so that lookups, Any and Clear work before the first refresh
			// replaces it.
			_apps = new System.Collections.Generic.Dictionary<String, String>();

			// Create the commands for the menu items.
			InitializeCommand(AppWatchToolWindowCommandId, AppWatchToolWindowCallback);
			// Commands given a third callback have their Enabled or Checked state set by it, while
			// the tool-window and list commands stay always available.
			InitializeCommand(StartAppWatchCommandId, StartAppWatchCallback, StartAppWatchStatusCallback);
			InitializeCommand(StopAppWatchCommandId, StopAppWatchCallback, StopAppWatchStatusCallback);
			InitializeCommand(AppComboCommandId, AppComboCallback, AppComboStatusCallback);
			InitializeCommand(AppComboGetListCommandId, AppComboGetListCallback);
			InitializeCommand(AppWatchWithFashionCommandId, AppWatchWithFashionCallback, AppWatchWithFashionStatusCallback);
			InitializeCommand(AppWatchWithInspectorCommandId, AppWatchWithInspectorCallback, AppWatchWithInspectorStatusCallback);
		}

		private String CurrentApp
		{
			get
			{
				// Refreshing first drops a selection that has disappeared from the solution, so
				// the combo falls back to the placeholder text instead of showing a stale name.
				RefreshApps();
				return _currentApp ?? "Select App";
			}
			set
			{
				_currentApp = value;
			}
		}

		private AppWatchWindow Window
		{
			get
			{
				return _package.FindToolWindow(typeof(AppWatchWindow), 0, true) as AppWatchWindow;
			}
		}

		public Boolean AppWatchStarted
		{
			get
			{
				String folder;

				// This is false when nothing is selected or the selected name is no longer a key,
				// so the stop command is only enabled for a known app.
				if (_currentApp != null && _apps.TryGetValue(_currentApp, out folder))
				{
					return _lanneraCommand.AppWatchRunning(folder);
				}

				return false;
			}
		}

		[Inject]
		private ISolution _solution { get; set; }

		[Inject]
		private IExtService _extService { get; set; }

		[Inject]
		private ILanneraCommand _lanneraCommand { get; set; }

		private IDictionary<String, String> _apps;
		private String _currentApp;
		private Boolean _fashion;
		private Boolean _inspector;

		public static void Initialize(Microsoft.VisualStudio.Shell.Package package)
		{
			Instance = new AppWatchWindowCommands(package);
		}

		private void AppWatchToolWindowCallback(Object sender, EventArgs e)
		{
			AppWatchWindow window = Window;

			if (window == null || window.Frame == null)
			{
				throw new NotSupportedException(Errors.CanNotCreateToolWindow);
			}

			IVsWindowFrame windowFrame = (IVsWindowFrame)window.Frame;

			ErrorHandler.ThrowOnFailure(windowFrame.Show());
		}

		private void StartAppWatchCallback(Object sender, EventArgs e)
		{
			// The Window getter passes true to FindToolWindow, so the tool window is created if
			// needed before output is sent to it.
			_lanneraCommand.RedirectOutput(Window);
			// This runs only while StartAppWatchStatusCallback enables it, which requires a
			// selection. The option flags are read here, at start time.
			_lanneraCommand.StartAppWatch(_apps[_currentApp], _inspector, _fashion);
		}

		private void StartAppWatchStatusCallback(Object sender, EventArgs e)
		{
			OleMenuCommand menuCommand = sender as OleMenuCommand;

			if (menuCommand != null)
			{
				menuCommand.Enabled = _currentApp != null && AppWatchStarted == false;
			}
		}

		private void StopAppWatchCallback(Object sender, EventArgs e)
		{
			_lanneraCommand.StopAppWatch(_apps[_currentApp]);
		}

		private void StopAppWatchStatusCallback(Object sender, EventArgs e)
		{
			OleMenuCommand menuCommand = sender as OleMenuCommand;

			if (menuCommand != null)
			{
				menuCommand.Enabled = AppWatchStarted;
			}
		}

		private void AppComboCallback(Object sender, EventArgs e)
		{
			OleMenuCmdEventArgs eventArgs = e as OleMenuCmdEventArgs;

			if (e == null || e == EventArgs.Empty || eventArgs == null)
			{
				throw (new ArgumentException(Errors.EventArgsRequired));
			}

			String newChoice = eventArgs.InValue as String;
			IntPtr vOut = eventArgs.OutValue;

			// The combo protocol sets exactly one side: a non-zero OutValue asks for the current
			// text, and a string InValue carries the user's choice. Both set, or neither, is
			// rejected.
			if (vOut != IntPtr.Zero && newChoice != null || vOut == IntPtr.Zero && newChoice == null)
			{
				throw (new ArgumentException(Errors.IllegalEventArgs));
			}
			else if (vOut != IntPtr.Zero)
			{
				// The text is written into the caller's native VARIANT, and the getter refreshes
				// the app list first.
				Marshal.GetNativeVariantForObject(CurrentApp, vOut);
			}
			else if (newChoice != null)
			{
				// Any string is stored here. If it is not an app key, the next refresh clears it.
				CurrentApp = newChoice;
			}
		}

		private void AppComboStatusCallback(Object sender, EventArgs e)
		{
			OleMenuCommand menuCommand = sender as OleMenuCommand;

			if (menuCommand != null)
			{
				menuCommand.Enabled = AppWatchStarted == false;
			}
		}

		private void AppComboGetListCallback(Object sender, EventArgs e)
		{
			if (e == null || e == EventArgs.Empty)
			{
				throw (new ArgumentNullException("e"));
			}

			OleMenuCmdEventArgs eventArgs = e as OleMenuCmdEventArgs;

			if (eventArgs != null)
			{
				Object inParam = eventArgs.InValue;
				IntPtr vOut = eventArgs.OutValue;

				// A list request must carry no input and must supply an output pointer.
				if (inParam != null || vOut == IntPtr.Zero)
				{
					throw (new ArgumentException(Errors.IllegalEventArgs));
				}

				RefreshApps();

				// With no apps, vOut is left untouched, so the combo gets no item array.
				if (_apps.Any() == true)
				{
					Marshal.GetNativeVariantForObject(_apps.Keys.ToArray(), vOut);
				}
			}
		}

		private void RefreshApps()
		{
			if (_solution == null)
			{
				_apps.Clear();
			}
			else
			{
				try
				{
					// Entries are grouped by the name GetExtAppName gives, and the first entry of
					// each group is kept. For example, if two projects both yield entries named
					// "Shop", the result has a single "Shop" key mapped to whichever entry came
					// first.
					_apps = _solution.Projects.SelectMany(p => p.GetExtApps()).GroupBy(x => _extService.GetExtAppName(x)).ToDictionary(x => x.Key, y => y.First());
				}
				catch (Exception)
				{
					// Any failure leaves an empty list, which then clears the selection below.
					_apps.Clear();
				}
			}

			// When the selected app vanishes, the selection is reset and the window is cleared
			// with Texts.LanneraAppWatch.
			if (_currentApp != null && _apps.ContainsKey(_currentApp) == false)
			{
				_currentApp = null;
				Window.Clear(Texts.LanneraAppWatch);
			}
		}

		private void AppWatchWithInspectorCallback(Object sender, EventArgs e)
		{
			// This only flips the flag. The new value takes effect the next time
			// StartAppWatchCallback runs.
			_inspector = !_inspector;
		}

		private void AppWatchWithInspectorStatusCallback(Object sender, EventArgs e)
		{
			OleMenuCommand menuCommand = sender as OleMenuCommand;

			if (menuCommand != null)
			{
				menuCommand.Checked = _inspector;
				// The options can be changed only when an app is selected and not being watched,
				// so a running watch keeps the flags it started with.
				menuCommand.Enabled = _currentApp != null && AppWatchStarted == false;
			}
		}

		private void AppWatchWithFashionCallback(Object sender, EventArgs e)
		{
			_fashion = !_fashion;
		}

		private void AppWatchWithFashionStatusCallback(Object sender, EventArgs e)
		{
			OleMenuCommand menuCommand = sender as OleMenuCommand;

			if (menuCommand != null)
			{
				menuCommand.Checked = _fashion;
				menuCommand.Enabled = _currentApp != null && AppWatchStarted == false;
			}
		}
	}
}
