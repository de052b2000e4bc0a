/*
 * Declares starting, stopping and restarting a parser for a solution location, with integer
 * progress and read-only port and state flags.
 */
namespace Lannera.VSPlugin.Core.Contracts.Services
{
    public interface IParserService
    {
        void StartParser(string solutionLocation);
        int GetParsingProgress();
        void StopParser();
        void RestartParser(string solutionLocation);
        int Port { get; }
        bool IsStarted { get; }
        bool IsParsing { get; }
        bool IsReady { get; }
    }
}
