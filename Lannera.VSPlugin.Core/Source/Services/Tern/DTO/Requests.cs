/*
 * Request and response shapes exchanged with the Tern process as JSON. Each request wraps either a
 * query or a list of files. The definition, documentation and remove classes preset their Type
 * inline as public fields, and CompletionQuery sets its Type and flags in its constructor. Because
 * of this, callers only fill in the file, the position or the names.
 */
using System.Collections.Generic;

namespace Lannera.VSPlugin.Core.Source.Services.Tern.DTO
{
    /// <summary>
    /// Line and character pair that DefinitionResponse uses for Start and End.
    /// </summary>
    public class DefinitionCoord
    {
        public int Line { get; set; }

        public int Ch { get; set; }
    }

    public class DefinitionQuery
    {
        public string File { get; set; }

        public int End { get; set; }

        public string Type = "definition";

        /// <summary>
        /// Asks for positions as line/character pairs, matching the DefinitionCoord shape of the
        /// response.
        /// </summary>
        public bool LineCharPositions = true;
    }

    public class DefinitionRequest
    {
        public DefinitionQuery Query { get; set; }
    }

    public class CompletionQuery
    {
        /// <summary>
        /// By default the query requests typed, sorted, case-insensitive completions with keywords,
        /// docs, URLs and origins, but no guessing. Callers can change single flags after
        /// construction.
        /// </summary>
        public CompletionQuery()
        {
            Type = "completions";
            Types = true;
            IncludeKeywords = true;
            Sort = true;
            Guess = false;
            Docs = true;
            Urls = true;
            Origins = true;
            CaseInsensitive = true;
        }

        public string Type { get; set; }

        public string File { get; set; }

        public int End { get; set; }

        public bool Types { get; set; }

        public bool IncludeKeywords { get; set; }

        public bool Sort { get; set; }

        public bool Guess { get; set; }

        public bool Docs { get; set; }

        public bool Urls { get; set; }

        public bool Origins { get; set; }

        public bool CaseInsensitive { get; set; }
    }

    public class CompletionRequest
    {
        public CompletionQuery Query { get; set; }
    }

    public class CompletionItem
    {
        public string Name { get; set; }

        public string InsertionText { get; set; }

        public string Type { get; set; }

        public string Origin { get; set; }

        public string Doc { get; set; }

        public Url Url { get; set; }

        public bool Lannera { get; set; }

        public string Description { get; set; }
    }

    public class CompletionResponse
    {
        public int End { get; set; }

        public bool IsProperty { get; set; }

        public bool IsObjectKey { get; set; }

        /// <summary>
        /// Holds the individual suggestions returned for one completion query.
        /// </summary>
        public List<CompletionItem> Completions { get; set; }
    }

    public class DocumentationQuery
    {
        public string File { get; set; }

        public int End { get; set; }

        public string Type = "documentation";
    }

    public class DocumentationRequest
    {
        public DocumentationQuery Query { get; set; }
    }

    public class DocumentationResponse
    {
        public string Doc { get; set; }

        public string Url { get; set; }
    }

    public class RemoveFile
    {
        public string Name { get; set; }

        /// <summary>
        /// Every entry is preset as a delete, so a RemoveRequest needs only the file names.
        /// </summary>
        public string Type = "delete";
    }

    public class RemoveRequest
    {
        public List<RemoveFile> Files { get; set; }
    }

    public class SyncFile
    {
        /// <summary>
        /// Unlike RemoveFile, this Type is not preset and must be set by the caller.
        /// </summary>
        public string Type { get; set; }

        public string Name { get; set; }

        public string Text { get; set; }
    }

    public class SyncRequest
    {
        public List<SyncFile> Files { get; set; }
    }

    public class DefinitionResponse
    {
        public string Origin { get; set; }

        public DefinitionCoord Start { get; set; }

        public DefinitionCoord End { get; set; }

        public string File { get; set; }

        public int ContextOffset { get; set; }

        public string Context { get; set; }
    }
}
