using System.Net.Http;

namespace Core.Interfaces
{
    /// <summary>
    /// The platform's HttpClient for the API calls.
    /// </summary>
    public interface IHttpClient
    {
        HttpClient CriarInstancia();
    }
}
