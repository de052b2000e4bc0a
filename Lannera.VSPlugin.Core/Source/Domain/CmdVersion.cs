/*
 * A product version read from a "lannera.cfg" file in a given directory. The path constructor
 * looks for a line that starts with "cmd.version=" after trimming and takes the rest of that line
 * as the Version. If the file or the line is missing, Version keeps the base default of 0.0.0.0.
 */
using System;
using System.IO;
using System.Linq;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Domain
{
    public class CmdVersion : ProductVersion
    {
        public CmdVersion()
        {
        }

        public CmdVersion(string path)
            : this()
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            var configFilePath = Path.Combine(path, "lannera.cfg");
            if(!_fileManager.FileExists(configFilePath))
            {
                return;
            }

            var configLines = _fileManager.ReadAllLinesFromFile(configFilePath);
            // SingleOrDefault throws if more than one line matches.
            var versionLine = configLines.SingleOrDefault(x => x.Trim().StartsWith("cmd.version="));
            if (!StringUtils.IsNullOrEmpty(versionLine))
            {
                Version = versionLine.Replace("cmd.version=", string.Empty).Trim();
            }
        }

        /// <summary>
        /// Resolved on first read through InjectAttribute, which is why the constructor can use it
        /// without assigning it.
        /// </summary>
        [Inject]
        private IFileManager _fileManager { get; set; }
    }
}
