namespace Lannera.VSPlugin.Core.Source.Services.Tern
{
    using System;
    using System.Collections.Generic;
    using System.Web;

    using Contracts.Infrastructure;
    using Contracts.Services;
    using Aspects;

    using DTO;

    using Utils;

    public class TernClient : IParserClient
    {
        private readonly IHttpClient _httpClient;
        private readonly IParserService _parserService;

        /// <summary>
        /// Initializes a new instance of the <see cref="TernClient"/> class.
        /// </summary>
        /// <param name="httpClient">HTTP client.</param>
        /// <param name="parserService">Parser service.</param>
        /// <exception cref="System.ArgumentNullException">httpClient</exception>
        public TernClient(IHttpClient httpClient, IParserService parserService)
        {
            if (httpClient == null)
            {
                throw new ArgumentNullException(nameof(httpClient));
            }

            if (parserService == null)
            {
                throw new ArgumentNullException(nameof(parserService));
            }

            _httpClient = httpClient;
            _parserService = parserService;
        }

        #region Files notifications

        /// <summary>
        /// Updates to content of a file.
        /// </summary>
        /// <param name="fileName">Name of a file.</param>
        /// <param name="content">Content of a file.</param>
        public void UpdateFile(string fileName, string content)
        {
            if ((!fileName.IsJavascriptFile() && !fileName.IsSassFile()) || !_parserService.IsReady)
            {
                return;
            }

            var request = CreateUpdateRequest(fileName, content);
            _httpClient.PostJson(GetTernUri(), request);
        }

        /// <summary>
        /// Notifies the tern engine that a file was deleted.
        /// </summary>
        /// <param name="fileName">Name of a file.</param>
        public void RemoveFile(string fileName)
        {
            if ((!fileName.IsJavascriptFile() && !fileName.IsSassFile()) || !_parserService.IsReady)
            {
                return;
            }

            var request = CreateRemoveRequest(fileName);
            _httpClient.PostJson(GetTernUri(), request);
        }

        public void RenameFile(string newName, string oldName, string content)
        {
            RemoveFile(oldName);
            UpdateFile(newName, content);
        }

        #endregion Files notifications

        #region Tern engine querying

        /// <summary>
        /// Gets a doc comment for a element denoted by the character where the user started typing
        /// </summary>
        /// <param name="fileName">Name of a file typed in by the user.</param>
        /// <param name="position">Array index of the character typed in by the user.</param>
        /// <returns>A <see cref="DocumentationResponse" /> containing the requested doc comment for the element.</returns>
        public DocumentationResponse GetDocumentation(string fileName, int position)
        {
            if (!fileName.IsJavascriptFile() || !_parserService.IsReady)
            {
                return null;
            }

            var request = CreateDocumentationRequest(fileName, position);
            return _httpClient.PostJson<DocumentationResponse, DocumentationRequest>(GetTernUri(), request);
        }

        /// <summary>
        /// Gets a list of valid tokens for completion at the point in the javascript file where the user started typing
        /// </summary>
        /// <param name="fileName">Name of a file typed in by the user.</param>
        /// <param name="position">Array index of the character typed in by the user.</param>
        /// <returns>A <see cref="List{CompletionItem}"/> containing every token that is valid at that location.</returns>
        [LogElapsedTime]
        public List<CompletionItem> GetCompletions(string fileName, int position)
        {
            if ((!fileName.IsJavascriptFile() && !fileName.IsSassFile()) || !_parserService.IsReady)
            {
                return new List<CompletionItem>();
            }

            var request = CreateCompletionRequest(fileName, position);
            var response = _httpClient.PostJson<CompletionResponse, CompletionRequest>(GetTernUri(), request);
            return response.Completions;
        }

        public string GetNamespace(string dir)
        {
            if (!_parserService.IsReady)
            {
                return null;
            }

            dir = HttpUtility.UrlEncode(dir.Replace('\\', '/'));
            var response = _httpClient.GetJson<NamespaceResponse>(GetTernUri() + "namespace?dir=" + dir);
            return response.Namespace;
        }

        /// <summary>
        /// Gets the position in the file where the element being typed in by the user was defined
        /// </summary>
        /// <param name="fileName">Name of a file typed in by the user.</param>
        /// <param name="position">Array position of the character typed in by the user.</param>
        /// <returns>A <see cref="DefinitionResponse" /> the points to where the requested element was defined.</returns>
        public DefinitionResponse GetDefinition(string fileName, int position)
        {
            if (!fileName.IsJavascriptFile() || !_parserService.IsReady)
            {
                return null;
            }

            var request = CreateDefinitionRequest(fileName, position);
            return _httpClient.PostJson<DefinitionResponse, DefinitionRequest>(GetTernUri(), request);
        }

        /// <summary>
        /// Gets the type that was guessed for the element being typed in by the user
        /// </summary>
        /// <param name="fileName">Name of a file typed in by the user.</param>
        /// <param name="position">Array index of the character typed in by the user.</param>
        /// <param name="preferFunction">if set to <c>true</c> [prefer function].</param>
        /// <returns>A <see cref="TypeResponse" /> containing the guessed type for the element being typed in by the user.</returns>
        public TypeResponse GetType(string fileName, int position, bool preferFunction = false)
        {
            if (!fileName.IsJavascriptFile() || !_parserService.IsReady)
            {
                return null;
            }

            var request = CreateTypeRequest(fileName, position, preferFunction);
            return _httpClient.PostJson<TypeResponse, TypeRequest>(GetTernUri(), request);
        }
        #endregion

        private string GetTernUri()
        {
            if (!_parserService.IsStarted)
            {
                throw new InvalidOperationException(Resources.Errors.TernNotStarted);
            }

            var uriBuilder = new UriBuilder("http", "localhost", _parserService.Port);

            return uriBuilder.ToString();
        }

        private static SyncRequest CreateUpdateRequest(string fileName, string content)
        {
            var request = new SyncRequest
            {
                Files = new List<SyncFile>
                {
                    new SyncFile
                    {
                        Name = fileName,
                        Type = "full",
                        Text = content
                    }
                }
            };

            return request;
        }

        private static RemoveRequest CreateRemoveRequest(string fileName)
        {
            var request = new RemoveRequest
            {
                Files = new List<RemoveFile>
                {
                    new RemoveFile
                    {
                        Name = fileName
                    }
                }
            };

            return request;
        }

        private static DocumentationRequest CreateDocumentationRequest(string fileName, int position)
        {
            var request = new DocumentationRequest
            {
                Query = new DocumentationQuery
                {
                    File = fileName,
                    End = position
                }
            };

            return request;
        }

        private static CompletionRequest CreateCompletionRequest(string fileName, int position)
        {
            var request = new CompletionRequest
            {
                Query = new CompletionQuery
                {
                    File = fileName,
                    End = position
                }
            };

            return request;
        }

        private static DefinitionRequest CreateDefinitionRequest(string fileName, int position)
        {
            var request = new DefinitionRequest
            {
                Query = new DefinitionQuery
                {
                    File = fileName,
                    End = position
                }
            };

            return request;
        }

        private static TypeRequest CreateTypeRequest(string fileName, int position, bool preferFunction)
        {
            var request = new TypeRequest
            {
                Query = new TypeQuery
                {
                    File = fileName,
                    End = position,
                    PreferFunction = preferFunction
                }
            };

            return request;
        }

    }
}
