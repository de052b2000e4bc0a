/*
 * Part of WorkspaceWizardViewModel that adds plain Name, Description and Version properties;
 * unlike the wizard fields in the other files, they carry no validation or NotifyPropertyChanged
 * attributes.
 */
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.ViewModels.BaseWizard;
using System;
using System.ComponentModel;

namespace Lannera.VSPlugin.Core.Source.ViewModels.WorkspaceWizard
{
    public partial class WorkspaceWizardViewModel : WizardBaseViewModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
    }
}
