/*
 * Makes FileMonitor disposable; Dispose only calls Close, so a using block closes it.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Lannera.VSPlugin.Core.Source.Services.Tern
{
    [ExcludeFromCodeCoverage]
    public partial class FileMonitor : IDisposable
    {
        public void Dispose()
        {
            Close();
        }
    }
}
