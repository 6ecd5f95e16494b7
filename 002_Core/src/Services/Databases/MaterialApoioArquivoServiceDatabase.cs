/*
 * Stores support-material file rows in the local Realm database and reads them back per material.
 * Sincronizar upserts the server's rows, matched on file, enrolment, subject and class, and copies
 * only descriptive fields. Here, DownloadId, SnBaixado and SnBaixando are written only by
 * AtualizarProgressoDownload and ResetarArquivosBaixados. Every single-row lookup goes through
 * Carregar, which is given the Realm instance of the caller's transaction.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    /// <summary>
    /// Files of the support material, one row per file and enrolment, with the file's download
    /// state on this device (kept across syncs).
    /// </summary>
    public class MaterialApoioArquivoServiceDatabase : IMaterialApoioArquivoRepository
    {
        /// <summary>
        /// Filters on the material rather than the file id, plus enrolment, subject and class,
        /// keeps active rows and sorts by file name. The first ToList runs the Realm query so the
        /// DTOs are built in memory, since Realm's LINQ provider does not translate Select. No
        /// match gives an empty list.
        /// </summary>
        public IList<MaterialApoioArquivoDTO> CarregarArquivos(int cdMaterialApoio, int cdMatricula, int cdDisciplina, int cdTurma)
        {
            return RealmPlugin.Instance.GetRealm().All<MaterialApoioArquivoModel>()
                .Where(a => a.CdMaterialApoio == cdMaterialApoio)
                .Where(a => a.CdMatricula == cdMatricula)
                .Where(a => a.CdDisciplina == cdDisciplina)
                .Where(a => a.CdTurma == cdTurma)
                .Where(a => a.SnAtivo == true)
                .OrderBy(a => a.DsNomeArquivo)
                .ToList()
                .Select(a => new MaterialApoioArquivoDTO(a))
                .ToList();
        }

        public void AtualizarProgressoDownload(MaterialApoioArquivoDTO materialApoioArquivoDTO)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            // Looks the row up by the DTO's file id and the three other keys; when none exists the
            // progress is dropped without creating a row.
            var arquivo = Carregar(realm, materialApoioArquivoDTO.CdMaterialApoioArquivo, materialApoioArquivoDTO.CdMatricula,
                                   materialApoioArquivoDTO.CdDisciplina, materialApoioArquivoDTO.CdTurma);

            if (arquivo is null)
                return;

            // Realm lets a managed object change only inside a write transaction, so the download
            // fields are set here.
            realm.Write(() =>
            {
                arquivo.DownloadId = materialApoioArquivoDTO.DownloadId;
                arquivo.SnBaixado = materialApoioArquivoDTO.SnBaixado;
                arquivo.SnBaixando = materialApoioArquivoDTO.SnBaixando;

                realm.Add(arquivo, update: false);
            });
        }

        public async Task ResetarArquivosBaixados()
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                // Every row of every enrolment is reset, active or not.
                foreach (var arquivo in tempRealm.All<MaterialApoioArquivoModel>().ToList())
                {
                    arquivo.DownloadId = null;
                    arquivo.SnBaixado = false;
                    arquivo.SnBaixando = false;

                    tempRealm.Add(arquivo, update: false);
                }
            });
        }

        /// <summary>
        /// Upserts in one write; the download state is not touched.
        /// </summary>
        public async Task Sincronizar(IList<MaterialApoioArquivo> materiaisApoioArquivos)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach (var arquivo in materiaisApoioArquivos)
                {
                    // Queries inside the write transaction see rows added earlier in it, so two
                    // items with the same four keys end up in one row, the later values winning.
                    var arquivoModel = Carregar(tempRealm, arquivo.CdMaterialApoioArquivo, arquivo.CdMatricula, arquivo.CdDisciplina, arquivo.CdTurma);

                    if (arquivoModel is null)
                    {
                        arquivoModel = new MaterialApoioArquivoModel();
                        arquivoModel.CdMaterialApoioArquivo = arquivo.CdMaterialApoioArquivo;
                        arquivoModel.CdMatricula = arquivo.CdMatricula;
                        arquivoModel.CdDisciplina = arquivo.CdDisciplina;
                        arquivoModel.CdTurma = arquivo.CdTurma;
                    }

                    arquivoModel.CdMaterialApoio = arquivo.CdMaterialApoio;
                    arquivoModel.CdTurmaMatricula = arquivo.CdTurmaMatricula;
                    arquivoModel.DsLink = arquivo.DsLink;
                    arquivoModel.DsNomeArquivo = arquivo.DsNomeArquivo;
                    arquivoModel.SnAtivo = arquivo.SnAtivo;

                    tempRealm.Add(arquivoModel, update: false);
                }
            });
        }

        /// <summary>
        /// Returns null when no row matches and ignores SnAtivo, so inactive rows are still
        /// updated. It takes the caller's Realm because an object from another instance could not
        /// be changed inside this instance's write.
        /// </summary>
        private MaterialApoioArquivoModel Carregar(Realms.Realm realm, int cdMaterialApoioArquivo, int cdMatricula, int cdDisciplina, int cdTurma)
        {
            return realm.All<MaterialApoioArquivoModel>()
                .Where(a => a.CdMaterialApoioArquivo == cdMaterialApoioArquivo)
                .Where(a => a.CdMatricula == cdMatricula)
                .Where(a => a.CdDisciplina == cdDisciplina)
                .Where(a => a.CdTurma == cdTurma)
                .FirstOrDefault();
        }
    }
}
