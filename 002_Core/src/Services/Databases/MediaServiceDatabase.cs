/*
 * Keeps grade averages in the local Realm store and records read and received receipts for them.
 * CarregarMedias reads the active averages of one enrollment, class stage and subject, ordered by
 * NrOrdem. MarcarLido flags one average as read and queues a control record in the same write.
 * Sincronizar upserts server averages keyed by the sheet-average code, sheet code and enrollment,
 * and queues a received receipt the first time an average arrives without a server receipt date.
 * Both kinds of control record start with the Aguardando status.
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
    public class MediaServiceDatabase : IMediaRepository
    {
        public MediaServiceDatabase()
        {

        }


        public IList<MediaModel> CarregarMedias(int cdMatricula, int cdTurmaEtapa, int cdDisciplina)
        {
            return RealmPlugin.Instance.GetRealm()
                .All<MediaModel>()
                .Where(m => m.CdMatricula == cdMatricula)
                .Where(m => m.CdTurmaEtapa == cdTurmaEtapa)
                .Where(m => m.CdDisciplina == cdDisciplina)
                .Where(m => m.SnAtivo == true)
                .OrderBy(m => m.NrOrdem)
                .ToList();
        }

        /// <summary>
        /// Only the first active average matching the enrollment and individual sheet is marked,
        /// and when none matches nothing is written. The read flag, the read date and the control
        /// record are written in one transaction, so they are saved together.
        /// </summary>
        public void MarcarLido(int cdMatricula, int cdFichaIndividual)
        {

            var realm = RealmPlugin.Instance.GetRealm();

            var media = realm.All<MediaModel>()
            .Where(m => m.CdMatricula == cdMatricula)
            .Where(m => m.CdFichaIndividual == cdFichaIndividual)
            .Where(m => m.SnAtivo == true).FirstOrDefault();

            if (media == null)
            {
                return;
            }

            realm.Write(() =>
            {
                // One timestamp serves as both the read date and the control date, so the average
                // and its receipt carry the same instant.
                var dtLido = DateTimeOffset.Now;

                media.SnLido = true;

                media.DtLido = dtLido;

                realm.Add(media, update: false);

                // The control record points at the individual sheet rather than the average, and
                // it copies the student, responsible and client codes from the average itself.
                var controle = new ControleConteudoModel()
                {
                    Id = Guid.NewGuid().ToString(),
                    CdChave = (int)ChaveControleEnum.Media,
                    CdConteudo = media.CdFichaIndividual,
                    CdResponsavel = media.CdResponsavel,
                    CdAluno = media.CdPessoa,
                    CdCliente = media.CdCliente,
                    DtLido = dtLido,
                    DtControle = dtLido,
                    CdStatusSincronizacao = (int)StatusServidorEnum.Aguardando
                };

                realm.Add(controle);

            });
        }

        public async Task Sincronizar(IList<Media> medias)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                // This time is taken once per batch, so every receipt created in this sync shares
                // the same received time.
                var dtRecebido = DateTimeOffset.Now;

                foreach (var item in medias)
                {
                    // There is no primary-key lookup here. The three codes together identify an
                    // average, and the first match is reused.
                    var media = tempRealm.All<MediaModel>()
                    .Where(m => m.CdFichaIndividualMedia == item.CdFichaIndividualMedia)
                    .Where(m => m.CdFichaIndividual == item.CdFichaIndividual)
                    .Where(m => m.CdMatricula == item.CdMatricula).FirstOrDefault();

                    if (media == null)
                    {
                        media = new MediaModel();
                       
                        media.CdFichaIndividualMedia = item.CdFichaIndividualMedia;
                        media.CdFichaIndividual = item.CdFichaIndividual;
                        media.CdMatricula = item.CdMatricula;
                    }

                    media.CdPessoa = item.CdPessoa;
                    media.CdResponsavel = item.CdResponsavel;
                    media.CdCliente = item.CdCliente;
                    media.CdTurmaEtapa = item.CdTurmaEtapa;
                    media.NrEtapa = item.NrEtapa;
                    media.CdDisciplina = item.CdDisciplina;
                    media.VlNota = item.VlNota;
                    media.DsDescricao = item.DsDescricao;
                    media.DsTitulo = item.DsTitulo;
                    media.NrOrdem = item.NrOrdem;
                    media.SnAtivo = item.SnAtivo;
                    media.DtLido = item.DtLido;
                    media.DtLiberacaoNp = item.DtLiberacaoNp;
                    media.DtLiberacaoRe = item.DtLiberacaoRe;
                    media.DtLiberacaoMp = item.DtLiberacaoMp;
                    media.DtLiberacaoExameFinal = item.DtLiberacaoExameFinal;
                    media.DsCampo = item.DsCampo;

                    // A null DtRecebido from the server means receipt was never reported, so a
                    // receipt is queued once; with it set, no receipt is added and its date is kept.
                    if (item.DtRecebido == null && media.DtRecebido == default(DateTimeOffset))
                    {
                        media.DtRecebido = dtRecebido;

                        var controle = new ControleConteudoModel()
                        {
                            Id = Guid.NewGuid().ToString(),
                            CdChave = (int)ChaveControleEnum.Media,
                            CdConteudo = item.CdFichaIndividual,
                            CdResponsavel = media.CdResponsavel,
                            CdAluno = media.CdPessoa,
                            CdCliente = media.CdCliente,
                            DtRecebido = dtRecebido,
                            DtControle = dtRecebido,
                            CdStatusSincronizacao = (int)StatusServidorEnum.Aguardando
                        };

                        tempRealm.Add(controle);
                    }
                    else if (item.DtRecebido != null)
                    {
                        media.DtRecebido = item.DtRecebido.Value;
                    }


                    // Read state follows the server. A null server read date clears SnLido even if
                    // MarcarLido set it on this device, while any date sets it to true.
                    media.DtLido = item.DtLido;
                    media.SnLido = item.DtLido != null;

                    //Insert ou Update
                    tempRealm.Add(media, update: false);
                }


            });
        }
    }
}
