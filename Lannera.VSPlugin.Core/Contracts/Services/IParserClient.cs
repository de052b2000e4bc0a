/*
 * Declares update, remove and rename calls for parser files, and queries for completions,
 * definitions, documentation and types that take a file name and an integer position.
 */
using System.Collections.Generic;
using Lannera.VSPlugin.Core.Source.Services.Tern.DTO;

namespace Lannera.VSPlugin.Core.Contracts.Services
{
    public interface IParserClient
    {
        void UpdateFile(string fileName, string content);
        void RemoveFile(string fileName);
        void RenameFile(string newName, string oldName, string content);
        List<CompletionItem> GetCompletions(string fileName, int position);
        DefinitionResponse GetDefinition(string fileName, int position);
        DocumentationResponse GetDocumentation(string fileName, int position);
        string GetNamespace(string dir);
        /// <summary>
        /// preferFunction defaults to false, so callers may omit it.
        /// </summary>
        TypeResponse GetType(string fileName, int position, bool preferFunction = false);
    }
}
