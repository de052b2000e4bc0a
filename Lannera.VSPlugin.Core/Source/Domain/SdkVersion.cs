/*
 * Describes an SDK install by the version and framework read from its cmd/lannera.cfg file, read
 * through the injected file manager, and refuses to compare versions across frameworks while
 * leaving the ordering itself to ProductVersion.
 */
using System;
using System.IO;
using System.Linq;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Domain
{
    public class SdkVersion : ProductVersion
    {
        public FrameworkType Framework { get; set; }

        [Inject]
        private IFileManager _fileManager { get; set; }
        
        public SdkVersion()
        {
        }

        public SdkVersion(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            // Example: path C:\sdk gives C:\sdk\cmd\lannera.cfg; when that file is absent, Version
            // and Framework keep their defaults.
            var lanneraConfigPath = Path.Combine(path, "cmd", "lannera.cfg");

            if (!_fileManager.FileExists(lanneraConfigPath))
            {
                return;
            }

            var lines = _fileManager.ReadAllLinesFromFile(lanneraConfigPath);

            // SingleOrDefault throws InvalidOperationException if two lines begin with the key;
            // for the line "  framework.version= 2.1 " Version becomes "2.1".
            var versionLine = lines.SingleOrDefault(x => x.Trim().StartsWith("framework.version="));
            if (!versionLine.IsNullOrEmpty())
            {
                Version = versionLine.Replace("framework.version=", string.Empty).Trim();
            }

            var frameworkNameLine = lines.SingleOrDefault(x => x.Trim().StartsWith("framework.name="));
            if (!frameworkNameLine.IsNullOrEmpty())
            {
                var framework = frameworkNameLine.Replace("framework.name=", string.Empty).Trim();
                // The value is Pascal-cased first, and Enum.Parse throws ArgumentException when no
                // FrameworkType member has that name.
                Framework = (FrameworkType)Enum.Parse(typeof(FrameworkType), framework.ToPascalcase());
            }
        }

        public override bool IsHigherOrEqualTo(ProductVersion other)
        {
            var isHigher = base.IsHigherOrEqualTo(other);

            // The base comparison has already run, but its result is returned only when both
            // versions share a framework.
            if (Framework != ((SdkVersion)other).Framework)
            {
                throw new InvalidOperationException(Errors.CanNotCompareVersionOfDifferentFrameworks);
            }

            return isHigher;
        }

    }
}
