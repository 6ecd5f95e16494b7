// Stands in for ModernHttpClient's NativeMessageHandler: a plain HttpClientHandler whose failed connections surface as WebException.
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            try { return await base.SendAsync(request, cancellationToken); }
            catch (HttpRequestException e) { throw new WebException(e.Message, e, WebExceptionStatus.ConnectFailure, null); }
        }
    }
}
