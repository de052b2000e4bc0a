/*
 * Data holder for an SDK's path, version and framework, all kept as strings.
 */
using System;

namespace Lannera.VSPlugin.Core.Source.Services.Ext.DTO
{

    public class Sdk
    {
        public string Path { get; set; }

        public string Version { get; set; }

        public string Framework { get; set; }
    }
}
