/*
 * Closes the app by finishing the current activity and every activity below it in its task.
 */
using Core.Interfaces;
using Plugin.CurrentActivity;

namespace Core.Droid.Services
{
    public class AppService : IApp
    {
        public void FecharApp()
        {
            CrossCurrentActivity.Current.Activity.FinishAffinity();
        }
    }
}
