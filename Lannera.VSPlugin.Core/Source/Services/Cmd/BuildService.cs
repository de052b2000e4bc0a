using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Domain;

namespace Lannera.VSPlugin.Core.Source.Services.Cmd
{
    /// <summary>
    /// Builds the Lannera apps of projects through Lannera Cmd.
    /// </summary>
    public class BuildService : IBuildService
    {
        private readonly ILanneraCommand _lanneraCommand;
        private readonly IStatusBar _statusBar;

        public BuildService(ILanneraCommand lanneraCommand, IStatusBar statusBar)
        {
            if (lanneraCommand == null)
            {
                throw new ArgumentNullException(nameof(lanneraCommand));
            }

            if (statusBar == null)
            {
                throw new ArgumentNullException(nameof(statusBar));
            }

            _lanneraCommand = lanneraCommand;
            _statusBar = statusBar;
        }

        public async Task BuildAsync(IEnumerable<IProject> projects, BuildType buildType)
        {
            _statusBar.Text = Texts.BuildingLanneraApps;
            _statusBar.ShowAnimation(AnimationType.Build);
            try
            {
                foreach (var app in projects.SelectMany(project => project.GetExtApps()))
                {
                    await _lanneraCommand.BuildAppAsync(app, buildType);
                }
            }
            finally
            {
                _statusBar.Text = Texts.Ready;
                _statusBar.HideAnimation();
            }
        }
    }
}
