/*
 * Holds paths computed once, when the class is first used. They are the directory containing the
 * executing assembly, its Resources subfolder, and a relative packages/local path that is not tied
 * to that directory.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

namespace Lannera.VSPlugin.Core.Source
{
    [SuppressMessage("Microsoft.Design", "CA1014"), SuppressMessage("Microsoft.Naming", "CA1716"), SuppressMessage("Microsoft.Design", "CA1052")]
    public static class Constants
    {
        public static readonly string WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        public static readonly string ResourcesDirectory = Path.Combine(WorkingDirectory, "Resources");
        public static readonly string LocalPackagesDirectory = Path.Combine("packages", "local");
    }
}
