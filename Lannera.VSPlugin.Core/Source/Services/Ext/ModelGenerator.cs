using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.ViewModels.ModelGenerator;

namespace Lannera.VSPlugin.Core.Source.Services.Ext
{
    /// <summary>
    /// Writes the fields of an Ext model from the chosen members of a .NET class.
    /// </summary>
    public class ModelGenerator : IModelGenerator
    {
        private static readonly Regex Fields = new Regex(@"fields\s*:\s*\[\s*\]");
        private readonly IFileManager _fileManager;

        public ModelGenerator(IFileManager fileManager)
        {
            if (fileManager == null)
            {
                throw new ArgumentNullException(nameof(fileManager));
            }

            _fileManager = fileManager;
        }

        public void GenerateFields(string fileName, IEnumerable<MemberViewModel> members)
        {
            var fields = members.Where(m => m.Selected).Select(Field).ToList();
            var content = _fileManager.ReadAllTextFromFile(fileName);
            var array = fields.Count == 0 ? "fields: []" : "fields: [\n        " + string.Join(",\n        ", fields) + "\n    ]";
            _fileManager.WriteAllTextToFile(fileName, Fields.Replace(content, array, 1));
        }

        private static string Field(MemberViewModel member)
        {
            var field = "{ name: '" + member.NameJs + "', type: '" + member.TypeJs + "'";
            if (!string.IsNullOrEmpty(member.DefaultValue))
            {
                field += ", defaultValue: " + member.DefaultValue;
            }
            if (!string.IsNullOrEmpty(member.Convert))
            {
                field += ", convert: " + member.Convert;
            }
            return field + " }";
        }
    }
}
