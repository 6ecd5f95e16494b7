/*
 * Keeps support-material rows in the local Realm database and creates ControleConteudoModel
 * receipts for them, each with key 14 and status AguardandoEnvio. Sincronizar upserts the server's
 * list in one write. The first time a material arrives without a server received date, it stamps
 * DtRecebido and adds a received receipt. MarcarLido stamps the local read and adds a read
 * receipt. The public queries keep only active rows and return managed Realm objects. The private
 * Carregar, shared by both writers, matches the four keys without that filter.
 */
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    /// <summary>
    /// Support material, one row per material and enrolment, keyed by material, enrolment, subject
    /// and class.
    /// </summary>
    public class MaterialApoioServiceDatabase : IMaterialApoioRepository
    {
        // Chave do controle de conteúdo do material de apoio.
        private const int _cdChave = 14;

        public MaterialApoioServiceDatabase()
        {
        }

        /// <summary>
        /// Active material of the subject and class, newest first.
        /// </summary>
        public IList<MaterialApoioModel> CarregarMateriais(int cdMatricula, int cdDisciplina, int cdTurma)
        {
            return RealmPlugin.Instance.GetRealm().All<MaterialApoioModel>()
                .Where(m => m.CdMatricula == cdMatricula)
                .Where(m => m.CdDisciplina == cdDisciplina)
                .Where(m => m.CdTurma == cdTurma)
                .Where(m => m.SnAtivo == true)
                .OrderByDescending(m => m.DtMaterial)
                .ToList();
        }

        /// <summary>
        /// Matches CdTurmaMatricula instead of CdTurma; null when no active row matches.
        /// </summary>
        public MaterialApoioModel CarregarPorId(int cdMaterialApoio, int cdMatricula, int cdDisciplina, int cdTurmaMatricula)
        {
            return RealmPlugin.Instance.GetRealm().All<MaterialApoioModel>()
                .Where(m => m.CdMaterialApoio == cdMaterialApoio)
                .Where(m => m.CdMatricula == cdMatricula)
                .Where(m => m.CdDisciplina == cdDisciplina)
                .Where(m => m.CdTurmaMatricula == cdTurmaMatricula)
                .Where(m => m.SnAtivo == true)
                .FirstOrDefault();
        }

        /// <summary>
        /// Keyed by person instead of enrolment; when one person has several matching rows,
        /// whichever Realm yields first is returned.
        /// </summary>
        public MaterialApoioModel CarregarPorPessoa(int cdMaterialApoio, int cdPessoa, int cdDisciplina)
        {
            return RealmPlugin.Instance.GetRealm().All<MaterialApoioModel>()
                .Where(m => m.CdMaterialApoio == cdMaterialApoio)
                .Where(m => m.CdPessoa == cdPessoa)
                .Where(m => m.CdDisciplina == cdDisciplina)
                .Where(m => m.SnAtivo == true)
                .FirstOrDefault();
        }

        /// <summary>
        /// Counts with the same filter as CarregarMateriais, so the badge and the list agree.
        /// </summary>
        public int CarregarTotalNaoLido(int cdMatricula, int cdDisciplina, int cdTurma)
        {
            // SnLido is set by MarcarLido and overwritten by every sync; three active rows of
            // which one is read give 2.
            return RealmPlugin.Instance.GetRealm().All<MaterialApoioModel>()
                .Where(m => m.CdMatricula == cdMatricula)
                .Where(m => m.CdDisciplina == cdDisciplina)
                .Where(m => m.CdTurma == cdTurma)
                .Where(m => m.SnAtivo == true)
                .Where(m => m.SnLido == false)
                .Count();
        }

        /// <summary>
        /// Flags the material read and queues its read receipt, in one write.
        /// </summary>
        public void MarcarLido(int cdMaterialApoio, int cdMatricula, int cdDisciplina, int cdTurma)
        {
            var temp = RealmPlugin.Instance.GetRealm();
            // Carregar does not check SnAtivo, so an inactive material can still be marked; no row
            // means no change and no receipt.
            var material = Carregar(temp, cdMaterialApoio, cdMatricula, cdDisciplina, cdTurma);

            if (material == null)
                return;

            temp.Write(() =>
            {
                // One timestamp serves both DtLido and the receipt, so the two match exactly.
                var dt = DateTimeOffset.Now;

                material.SnLido = true;
                material.DtLido = dt;
                temp.Add(material, update: false);

                // With dtRecebido null the receipt's DtControle is the read time. Each call adds a
                // new receipt with a fresh Guid, so marking twice adds two.
                temp.Add(CriarControleConteudo(material, null, dt), update: false);
            });
        }

        /// <summary>
        /// Upserts in one write. Material the server has no receipt for gets one queued; the read
        /// state follows the server.
        /// </summary>
        public async Task Sincronizar(IList<MaterialApoio> materiaisApoio)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                var dt = DateTimeOffset.Now;

                foreach (var material in materiaisApoio)
                {
                    // Looked up in the transaction's own Realm, so a key repeated later in the
                    // list finds the row added earlier and updates it.
                    var materialModel = Carregar(tempRealm, material.CdMaterialApoio, material.CdMatricula, material.CdDisciplina, material.CdTurma);

                    if (materialModel == null)
                    {
                        materialModel = new MaterialApoioModel();
                        materialModel.CdMaterialApoio = material.CdMaterialApoio;
                        materialModel.CdMatricula = material.CdMatricula;
                        materialModel.CdDisciplina = material.CdDisciplina;
                        materialModel.CdTurma = material.CdTurma;
                    }

                    // All non-key fields, SnAtivo included, are overwritten from the server on
                    // every sync.
                    materialModel.CdTurmaMatricula = material.CdTurmaMatricula;
                    materialModel.CdPessoa = material.CdPessoa;
                    materialModel.CdResponsavel = material.CdResponsavel;
                    materialModel.CdCliente = material.CdCliente;
                    materialModel.DsCurso = material.DsCurso;
                    materialModel.DsTurma = material.DsTurma;
                    materialModel.DsDisciplina = material.DsDisciplina;
                    materialModel.SnDisciplinaForaTurmaMatricula = material.SnDisciplinaForaTurmaMatricula;
                    materialModel.DsTitulo = material.DsTitulo;
                    materialModel.MeDescricao = material.MeDescricao;
                    materialModel.DsProfessor = material.DsProfessor;
                    materialModel.DsLinkMaterial = material.DsLinkMaterial;
                    materialModel.DtMaterial = material.DtMaterial;
                    materialModel.SnAtivo = material.SnAtivo;

                    // Material chegou no app
                    if (!material.DtRecebido.HasValue && materialModel.DtRecebido == default(DateTimeOffset))
                    {
                        // Reached only when neither the server nor this device has a received
                        // date. The first sync stamps now and adds one receipt. A later sync
                        // without a server date finds the local stamp and adds none. Once the
                        // server sends a date, the next branch adopts it.
                        materialModel.DtRecebido = dt;
                        tempRealm.Add(CriarControleConteudo(materialModel, dt, null), update: false);
                    }
                    else if (material.DtRecebido.HasValue)
                    {
                        materialModel.DtRecebido = material.DtRecebido.Value;
                    }

                    // The server's read date replaces the local one even when null, so a material
                    // marked read by MarcarLido shows unread again if the server has no DtLido
                    // yet.
                    materialModel.DtLido = material.DtLido;
                    materialModel.SnLido = material.DtLido.HasValue;

                    tempRealm.Add(materialModel, update: false);
                }
            });
        }

        /// <summary>
        /// No SnAtivo filter, so syncs and MarcarLido also reach inactive rows; the Realm is passed
        /// in so objects come from the instance doing the write.
        /// </summary>
        private MaterialApoioModel Carregar(Realms.Realm realm, int cdMaterialApoio, int cdMatricula, int cdDisciplina, int cdTurma)
        {
            return realm.All<MaterialApoioModel>()
                .Where(m => m.CdMaterialApoio == cdMaterialApoio)
                .Where(m => m.CdMatricula == cdMatricula)
                .Where(m => m.CdDisciplina == cdDisciplina)
                .Where(m => m.CdTurma == cdTurma)
                .FirstOrDefault();
        }

        /// <summary>
        /// Callers must pass at least one date: DtControle takes dtRecebido, else dtLido.Value,
        /// which throws InvalidOperationException when both are null. The student is CdPessoa and
        /// the content is the material id.
        /// </summary>
        private ControleConteudoModel CriarControleConteudo(MaterialApoioModel material, DateTimeOffset? dtRecebido, DateTimeOffset? dtLido)
        {
            return new ControleConteudoModel
            {
                Id = Guid.NewGuid().ToString(),
                CdChave = _cdChave,
                CdConteudo = material.CdMaterialApoio,
                CdResponsavel = material.CdResponsavel,
                CdAluno = material.CdPessoa,
                CdCliente = material.CdCliente,
                DtRecebido = dtRecebido,
                DtLido = dtLido,
                DtControle = dtRecebido ?? dtLido.Value,
                CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
            };
        }
    }
}
