/*
 * Resolves a relative directory name to the app's external files directory through the current
 * activity's context. It can also delete that directory with everything in it.
 */
using Core.Interfaces;
using Java.IO;
using System;
using System.IO;

namespace Core.Droid.Services
{
    public class DiretorioService : IDiretorio
    {
        public string CarregarDiretorioDownload(string diretorioRelativo)
        {
            // GetExternalFilesDir creates the directory when needed and returns null when shared
            // storage is unavailable.
            Java.IO.File dir = Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext.GetExternalFilesDir(diretorioRelativo);
            return dir.Path;
        }

        public void Excluir(string diretorio)
        {
            Java.IO.File dir = Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext.GetExternalFilesDir(diretorio);

            if (Directory.Exists(dir.Path))
            {
                // The recursive flag removes the contents too; without it a non-empty directory
                // would throw.
                Directory.Delete(dir.Path, true);              
            }
        }
    }
}
