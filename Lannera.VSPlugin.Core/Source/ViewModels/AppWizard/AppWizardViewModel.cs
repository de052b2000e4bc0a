/*
 * View model for an app-creation wizard. Initialize loads saved defaults from the key-value store,
 * finds a workspace above the app location and lists that workspace's SDKs. GetFormData then
 * copies the current choices into an ExtAppInfo. Whenever a workspace SDK is selected, its path
 * takes precedence over the typed SdkLocation, both in GetSelectedSdk and in GetFormData, and that
 * choice drives the Themes list and the reported major version.
 */
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.ViewModels.BaseWizard;
using Lannera.VSPlugin.Core.Source.ViewModels.CmdLocation;
using Lannera.VSPlugin.Core.Source.Utils;
using Lannera.VSPlugin.Core.Source.Validation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Input;
namespace Lannera.VSPlugin.Core.Source.ViewModels.AppWizard
{
    public class AppWizardViewModel : WizardBaseViewModel
    {
        private readonly IKeyValueStore _keyValueStore;
        private readonly IExtService _extService;
        /// <summary>
        /// Set by Initialize. It stays null when the app location has no parent directory or the
        /// service finds no workspace, and it is copied as-is into ExtAppInfo.WorkspaceLocation.
        /// </summary>
        private string _workspaceLocation;

        public AppWizardViewModel(IKeyValueStore keyValueStore, IExtService extService)
        {
            if (keyValueStore == null)
            {
                throw new ArgumentNullException(nameof(keyValueStore));
            }

            if (extService == null)
            {
                throw new ArgumentNullException(nameof(extService));
            }

            _keyValueStore = keyValueStore;
            _extService = extService;

            // Executing the command does nothing here; its CanExecute follows IsValid, so the
            // command is available only when validation passes.
            OkCommand = new RelayCommand(obj => { }, obj => IsValid());
            // Lower-cased names of the Domain.Toolkit members; for example, a member named Foo is
            // listed as foo.
            Toolkits = Enum.GetNames(typeof(Domain.Toolkit)).Select(x => x.ToLower()).ToList();
            WorkspaceSdks = new ObservableCollection<SdkViewModel>();
        }

        [Required]
        [CmdLocationValidator]
        [CmdMinVersionValidator("6.0.0")]
        [NotifyPropertyChanged]
        public string CmdLocation { get; set; }

        /// <summary>
        /// The requirement is tied to WorkspaceSdk being null, which matches GetSelectedSdk and
        /// GetFormData, where a selected workspace SDK replaces this location.
        /// </summary>
        [RequiredIf("WorkspaceSdk", null)]
        [SdkLocationValidator]
        [SdkMinVersionValidator("4.2.0", "2.1.0")]
        [NotifyPropertyChanged]
        public string SdkLocation { get; set; }

        [NotifyPropertyChanged]
        public string Toolkit { get; set; }

        [NotifyPropertyChanged]
        public SdkViewModel WorkspaceSdk { get; set; }

        [NotifyPropertyChanged]
        public string Theme { get; set; }

        [NotifyPropertyChanged]
        public SdkInfo Sdk { get; set; }

        public List<string> Toolkits { get; private set; }

        public ObservableCollection<SdkViewModel> WorkspaceSdks { get; private set; }

        /// <summary>
        /// Computed on each read from the selected SDK and the current Toolkit, which are the
        /// inputs named by PropertyDependsOn. It returns an empty list when neither a workspace SDK
        /// nor a non-empty SdkLocation is set.
        /// </summary>
        [PropertyDependsOn("SdkLocation")]
        [PropertyDependsOn("WorkspaceSdk")]
        [PropertyDependsOn("Toolkit")]
        public List<string> Themes
        {
            get
            {
                var sdk = GetSelectedSdk();
                return sdk == null ? new List<string>() : _extService.GetThemes(sdk, Toolkit);
            }
        }

        public ICommand OkCommand { get; private set; }

        public void Initialize(string appLocation)
        {
            CmdLocation = _keyValueStore.GetValue<string>("CmdLocation");
            SdkLocation = _keyValueStore.GetValue<string>("SdkLocation");
            Toolkit = _keyValueStore.GetValue<string>("Toolkit");
            // Themes are stored per toolkit, so Toolkit must be loaded first. With Toolkit "abc"
            // the key is "Themeabc", and a null Toolkit gives just "Theme".
            Theme = _keyValueStore.GetValue<string>("Theme" + Toolkit);

            // Path.GetDirectoryName returns null for a root or null path; the check below turns
            // that into "no workspace" without calling the service.
            var parentLocation = System.IO.Path.GetDirectoryName(appLocation);
            _workspaceLocation = parentLocation.IsNullOrEmpty() ? null : _extService.GetWorkspaceDirectory(parentLocation);
            // Without a workspace, WorkspaceSdks stays empty and WorkspaceSdk keeps its current
            // value, so the typed SdkLocation is used.
            if (_workspaceLocation == null)
            {
                return;
            }

            // Null entries are skipped; each remaining SDK is shown as its name and version joined
            // by a space, so Name "sdk" with Version "4.2.0" displays as "sdk 4.2.0".
            WorkspaceSdks.AddRange(_extService.GetWorkspaceSdks(_workspaceLocation)
                .Where(x => x != null)
                .Select(x => new SdkViewModel { Name = x.Name + " " + x.Version, Path = x.Path }));
            // Preselects the first workspace SDK, which overrides SdkLocation from then on;
            // FirstOrDefault gives null if no SDK was found.
            WorkspaceSdk = WorkspaceSdks.FirstOrDefault();
        }

        /// <summary>
        /// Fills the ExtAppInfo passed in, or a new one when the argument is null, and returns that
        /// same instance.
        /// </summary>
        public ExtAppInfo GetFormData(ExtAppInfo extAppInfo = null)
        {
            extAppInfo = extAppInfo ?? new ExtAppInfo();
            // Refreshing Sdk here also updates the public Sdk property as a side effect of reading
            // the form.
            Sdk = GetSelectedSdk();
            extAppInfo.CmdLocation = CmdLocation;
            extAppInfo.SdkLocation = WorkspaceSdk != null ? WorkspaceSdk.Path : SdkLocation;
            // SdkMajorVersion is 0 when no location resolves to an SDK; otherwise it is the
            // version reported by GetSdkInfo.
            extAppInfo.SdkMajorVersion = Sdk == null ? 0 : Sdk.MajorVersion;
            extAppInfo.WorkspaceLocation = _workspaceLocation;
            extAppInfo.Toolkit = Toolkit;
            extAppInfo.Theme = Theme;
            return extAppInfo;
        }

        /// <summary>
        /// Uses WorkspaceSdk.Path when a workspace SDK is selected and SdkLocation otherwise, and
        /// returns null for a null or empty location without calling the service.
        /// </summary>
        private SdkInfo GetSelectedSdk()
        {
            var location = WorkspaceSdk != null ? WorkspaceSdk.Path : SdkLocation;
            return location.IsNullOrEmpty() ? null : _extService.GetSdkInfo(location);
        }
    }
}
