/*
 * Contract for sending and receiving JSON with typed request and response values.
 */
namespace Lannera.VSPlugin.Core.Contracts.Infrastructure
{
    public interface IHttpClient
    {
        T1 PostJson<T1, T2>(string requestUri, T2 data);

        void PostJson<T>(string requestUri, T data);

        T GetJson<T>(string uri);
    }
}
