using System;
using System.Windows;
using Lannera.VSIX.UI;
using Lannera.VSPlugin.Core.Contracts.Views;

namespace Lannera.VSIX.Source.Adapters
{
    public class CmdLocationViewAdapter : ICmdLocationView
    {
        #region Implementation of ICmdLocationView

        public Boolean ShowForm()
        {
            var locationForm = new CmdLocationForm { Owner = Application.Current.MainWindow };
            return locationForm.ShowDialog().GetValueOrDefault();
        }

        #endregion
    }
}
