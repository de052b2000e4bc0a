/*
 * Bindable row for one member: its .NET name and type, its script-side name and type, a default
 * value, conversion text and a selection flag.
 */
using System;

namespace Lannera.VSPlugin.Core.Source.ViewModels.ModelGenerator
{
    public class MemberViewModel : ViewModelBase
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string NameJs { get; set; }

        public string TypeJs { get; set; }

        public string DefaultValue { get; set; }

        public string Convert { get; set; }

        public bool Selected { get; set; }
    }
}
