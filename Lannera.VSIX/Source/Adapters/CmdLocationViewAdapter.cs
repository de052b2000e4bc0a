/*
 * Shows a modal location dialog owned by the main window and, only when the user confirms it,
 * saves the chosen location under the "CmdLocation" key before returning the choice.
 */
using System;
using System.Windows;
using Lannera.VSIX.UI;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Contracts.Views;

namespace Lannera.VSIX.Source.Adapters
{
    public class CmdLocationViewAdapter : ICmdLocationView
    {
        #region Implementation of ICmdLocationView

        public Boolean ShowForm()
        {
            var locationForm = new CmdLocationForm { Owner = Application.Current.MainWindow };
            // A null dialog result counts as false, so nothing is stored.
            var chosen = locationForm.ShowDialog().GetValueOrDefault();
            if (chosen)
            {
                _keyValueStore.SetValue("CmdLocation", locationForm.ViewModel.CmdLocation);
            }
            return chosen;
        }

        #endregion

        /// <summary>
        /// Nothing here assigns this store; it is marked [Inject] and must already hold a store
        /// when ShowForm saves.
        /// </summary>
        [Inject]
        private IKeyValueStore _keyValueStore { get; set; }
    }
}
