/*
 * Data holder for include and exclude string lists and a list of App entries.
 */
using System.Collections.Generic;

namespace Lannera.VSPlugin.Core.Source.Services.Ext.DTO
{
    public class IdeConfig
    {
        public List<string> Include { get; set; }

        public List<string> Exclude { get; set; }

        public List<App> Apps { get; set; }
    }
}
