/*
 * Provides Android file helpers. Abrir turns a file path into a content URI through the app's
 * FileProvider and launches an app that handles its MIME type. Salvar writes bytes under the
 * Personal special folder, creating the subdirectory first. CarregarCaminhoCompleto builds the
 * same path Salvar writes to, so a saved file can be found again, and Verificar checks whether a
 * path exists.
 */
using Android.App;
using Android.Content;
using Android.Webkit;
using Core.Exceptions;
using Core.Interfaces;
using Core.Plugins;
using Java.IO;
using System;
using System.IO;
using System.Threading.Tasks;
using AndroidX.Core.Content;

namespace Core.Droid.Services
{

    public class ArquivoService : IArquivo
    {
        public async Task Abrir(string arquivo, string nome)
        {
            try
            {
                var fileName = Path.Combine(arquivo, nome);
                // The MIME lookup needs the extension without its dot: "relatorio.pdf" gives
                // "pdf". A name with no extension gives "", and the lookup then finds no type.
                var extension = Path.GetExtension(nome).Replace(".", "");

                var mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);

                var file = new Java.IO.File(fileName);
                var arquivoIntent = new Intent(Intent.ActionView);

                // The authority must match a provider declared as the package name plus
                // ".provider". GetUriForFile throws when the file lies outside the paths that
                // provider exposes.
                var uri = FileProvider.GetUriForFile(Application.Context, Application.Context.ApplicationContext.PackageName + ".provider", file);

                arquivoIntent.SetDataAndType(uri, mimeType);
                // GrantReadUriPermission lets the receiving app read the content URI. NewTask is
                // needed because the activity is started from the application context, not from an
                // activity.
                arquivoIntent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask | ActivityFlags.NewDocument);
                await Task.Delay(0);
                // When no installed app can open this type, the MobileException is logged and
                // rethrown by the catch below.
                if (arquivoIntent.ResolveActivity(Application.Context.PackageManager) == null) throw new MobileException(Core.Constants.ExceptionConstant.AppPadraoNaoEncontrado);

                Application.Context.StartActivity(arquivoIntent);

            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                throw ex;
            }
        }

        public string CarregaCaminhoResource(string nome)
        {
            // Not available on Android; every call throws.
            throw new NotSupportedException();
        }

        public string CarregarCaminhoCompleto(string diretorio, string nome)
        {
            // Uses the same base folder and combination as Salvar.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), diretorio, nome);
        }

        public async Task Salvar(string diretorio, string nome, byte[] bytes)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), diretorio);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string filePath = System.IO.Path.Combine(path, nome);

            // Create truncates an existing file, so none of its old bytes remain.
            using (var file = System.IO.File.Create(filePath))
            {
                await file.WriteAsync(bytes, 0, bytes.Length);
            }
        }

        public bool Verificar(string arquivo)
        {
            // Expects a full path, such as one from CarregarCaminhoCompleto.
            return System.IO.File.Exists(arquivo);
        }
    }
}
