/*
 * Hands out cancellation tokens from one shared CancellationTokenSource, held by a lazily created
 * single instance. GetToken creates the source when needed, Cancel signals every token already
 * handed out, and DestroyCancellationToken cancels, disposes and clears the source.
 */
using System.Threading;

namespace Core.Helpers
{
    public class CancellationTokenSincronizarDadosHelper
    {
        private static CancellationTokenSincronizarDadosHelper _instance;
        private CancellationTokenSource _cancellationToken;

        public static CancellationTokenSincronizarDadosHelper Instance
        {
            get => _instance ?? (_instance = new CancellationTokenSincronizarDadosHelper());
        }

        private CancellationTokenSincronizarDadosHelper()
        {

        }

        public CancellationToken GetToken()
        {
            if (_cancellationToken == null)
            {
                _cancellationToken = new CancellationTokenSource();
            }

            // After Cancel, the old source is disposed and replaced, so earlier tokens stay
            // cancelled while later callers get a live token.
            if (_cancellationToken.IsCancellationRequested)
            {
                _cancellationToken.Dispose();
                _cancellationToken = new CancellationTokenSource();
            }

            return _cancellationToken.Token;
        }

        public void DestroyCancellationToken()
        {
            if (_cancellationToken == null)
                return;

            _cancellationToken.Cancel();
            _cancellationToken.Dispose();
            // Cleared so the next GetToken builds a new source rather than using the disposed one.
            _cancellationToken = null;
        }

        public void Cancel()
        {
            if (_cancellationToken == null)
                return;

            _cancellationToken.Cancel();
        }
    }
}
