/*
 * Declares generating fields into a named file from MemberViewModel entries.
 */
using System.Collections.Generic;
using Lannera.VSPlugin.Core.Source.ViewModels.ModelGenerator;

namespace Lannera.VSPlugin.Core.Contracts.Services
{
    public interface IModelGenerator
    {
        void GenerateFields(string fileName, IEnumerable<MemberViewModel> members);
    }
}
