// Starts the app on the stand-in phone and prints each change of its screen and each notification, until
// stopped (Ctrl+C). The first argument is the phone's storage folder (default ~/.telefone, kept between runs).
using System;
using System.IO;
using Android.App;

namespace Phone
{
    static class Program
    {
        static int Main(string[] args)
        {
            var pasta = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".telefone");
            Console.WriteLine($"phone storage: {pasta}; API_URL={Environment.GetEnvironmentVariable("API_URL")}");
            var telefone = new Telefone(pasta);
            telefone.Mudou += tela => Console.WriteLine($"--- {DateTime.Now:HH:mm:ss}{Environment.NewLine}{tela}");
            NotificationManager.Posted += n => Console.WriteLine($"notification: {n.Title}: {n.Text}");
            try
            {
                telefone.Iniciar();
                telefone.Rodar();
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("the app stopped: " + ex);
                return 1;
            }
        }
    }
}
