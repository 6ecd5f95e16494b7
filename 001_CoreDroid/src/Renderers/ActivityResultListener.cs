/*
 * Turns the next activity result of MainActivity into an awaitable task. The constructor
 * subscribes to the ActivityResult event, and the first result that arrives unsubscribes the
 * handler and completes the task, so each listener serves exactly one request.
 */
using Android.App;
using Android.Content;
using System.Threading.Tasks;

namespace Core.Droid.Renderers
{
    class ActivityResultListener
    {
        readonly MainActivity _activity;

        TaskCompletionSource<(bool success, Intent intent)> _taskCompletionSource = new TaskCompletionSource<(bool, Intent)>();

        public Task<(bool success, Intent intent)> Task => _taskCompletionSource.Task;

        public ActivityResultListener(MainActivity activity)
        {
            _activity = activity;
            _activity.ActivityResult += OnActivityResult;
        }

        /// <summary>
        /// Success is true only when the result carries the file chooser request code and
        /// Result.Ok. Any other request code, or a cancelled result, completes with false, and the
        /// returned intent is passed along in both cases.
        /// </summary>
        private void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            _activity.ActivityResult -= OnActivityResult;

            if (requestCode != DefaultWebViewRenderer.FileChooserRequestCode)
            {
                _taskCompletionSource.TrySetResult((false, data));
                return;
            }

            if (resultCode != Result.Ok)
            {
                _taskCompletionSource.TrySetResult((false, data));
                return;
            }

            _taskCompletionSource.TrySetResult((true, data));
        }
    }
}
