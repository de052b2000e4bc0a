/*
 * Holds the state of a package wizard: a package name, a chosen PackageType, and a CmdLocation
 * value. CmdLocation must pass the required check, the location check and the minimum version
 * check. Initialize must be called after construction: it loads the stored CmdLocation from the
 * key-value store and fills the package type choices. The OK command is enabled only while
 * validation passes.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.Domain;
using Lannera.VSPlugin.Core.Source.Utils;
using Lannera.VSPlugin.Core.Source.Validation;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Lannera.VSPlugin.Core.Source.ViewModels.BaseWizard;

namespace Lannera.VSPlugin.Core.Source.ViewModels.PackageWizard
{
    public class PackageWizardViewModel : WizardBaseViewModel
    {
        private readonly IKeyValueStore _keyValueStore;


        public PackageWizardViewModel(IKeyValueStore keyValueStore)
        {
            if (keyValueStore == null)
            {
                throw new ArgumentNullException("keyValueStore");
            }

            _keyValueStore = keyValueStore;

            OkCommand = new RelayCommand(obj => { }, OkEnabled);
            PackageTypes = new ObservableCollection<PackageType>();
        }


        [NotifyPropertyChanged]
        public string PackageName { get; set; }

        [NotifyPropertyChanged]
        public PackageType PackageType { get; set; }


        [Required]
        [CmdLocationValidator]
        [CmdMinVersionValidator("6.0.0")]
        [NotifyPropertyChanged]
        public string CmdLocation { get; set; }

        public ObservableCollection<PackageType> PackageTypes { get; private set; }

        public ICommand OkCommand { get; private set; }


        public void Initialize()
        {
            CmdLocation = _keyValueStore.GetValue<string>("CmdLocation");
            // Calling Initialize twice adds every PackageType value again, because the list is not
            // cleared first.
            PackageTypes.AddRange(GetPackageTypes());
        }

        private bool OkEnabled(object obj)
        {
            return IsValid();
        }

        private static System.Collections.Generic.IEnumerable<PackageType> GetPackageTypes()
        {
            // Enum.GetValues returns every declared PackageType value, sorted by its underlying
            // value.
            return Enum.GetValues(typeof(PackageType)).Cast<PackageType>();
        }
    }
}
