/*
 * Keeps the timeline in the Realm database and serves it a page at a time. Sincronizar upserts the
 * server's entries and MarcarLido flags one entry read. Both queue ControleConteudoModel receipts,
 * awaiting send, for entries that have a person. Both CarregarDados overloads start from
 * CarregarAtivos, narrow by person where asked, and hand the result to Paginar for menu filtering
 * and paging.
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
    /// Timeline entries. Entries with no person are the school's general ones: they are shown to
    /// everyone of the school and carry no receipts.
    /// </summary>
    public class LinhaTempoServiceDatabase : ILinhaTempoRepository
    {
        // Chave do controle de conteúdo da linha do tempo.
        private const int _cdChave = 12;

        public LinhaTempoServiceDatabase()
        {
        }

        public IList<LinhaTempoModel> CarregarDados(IList<int> codigosMenus, int cdCliente, int nrQtdItens, int nrPagina)
        {
            // Every active entry of the school goes to Paginar with no filter on person.
            return Paginar(CarregarAtivos(cdCliente), codigosMenus, nrQtdItens, nrPagina);
        }

        public IList<LinhaTempoModel> CarregarDados(IList<int> codigosMenus, int cdCliente, int cdResponsavel, int cdPessoa, int nrQtdItens, int nrPagina)
        {
            // Keeps general entries plus entries whose CdPessoa and CdResponsavel both match. An
            // entry for the same person under another CdResponsavel is dropped. This runs in
            // memory on the list CarregarAtivos returned.
            var linhaTempo = CarregarAtivos(cdCliente)
                .Where(l => l.CdPessoa == null || (l.CdPessoa == cdPessoa && l.CdResponsavel == cdResponsavel));

            return Paginar(linhaTempo, codigosMenus, nrQtdItens, nrPagina);
        }

        /// <summary>
        /// Flags the entry read and, for a person's entry, queues its read receipt, in one write.
        /// </summary>
        public void MarcarLido(int cdLinhaTempo)
        {
            var temp = RealmPlugin.Instance.GetRealm();
            // Find looks the entry up by its primary key. An unknown id gives null, and the method
            // then writes nothing.
            var linhaTempoModel = temp.Find<LinhaTempoModel>(cdLinhaTempo);

            if (linhaTempoModel == null)
                return;

            temp.Write(() =>
            {
                // One timestamp serves as the entry's DtLido and as the receipt's DtLido and
                // DtControle, so all three match.
                var dt = DateTimeOffset.Now;

                linhaTempoModel.SnLido = true;
                linhaTempoModel.DtLido = dt;
                temp.Add(linhaTempoModel, update: false);

                if (!linhaTempoModel.CdPessoa.HasValue)
                    return;

                // dtRecebido is null here, so CriarControleConteudo takes DtControle from dt.
                temp.Add(CriarControleConteudo(linhaTempoModel, null, dt), update: false);
            });
        }

        /// <summary>
        /// Upserts by CdLinhaTempo in one write. A person's entry the server has no receipt for gets
        /// one queued; its read state follows the server, as in the other repositories.
        /// </summary>
        public async Task Sincronizar(IList<LinhaTempo> linhaTempo)
        {
            // Every lookup and Add inside the callback uses tempRealm, the Realm instance passed
            // into the write.
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                // One timestamp for the whole batch: every receipt queued in this call gets the
                // same DtRecebido and DtControle.
                var dt = DateTimeOffset.Now;

                foreach (var item in linhaTempo)
                {
                    // A missing row is created with only its key set and then filled by the copy
                    // below, the same way an existing row is updated.
                    var linhaTempoModel = tempRealm.Find<LinhaTempoModel>(item.CdLinhaTempo);

                    if (linhaTempoModel == null)
                    {
                        linhaTempoModel = new LinhaTempoModel();
                        linhaTempoModel.CdLinhaTempo = item.CdLinhaTempo;
                    }

                    // Every server field is copied unconditionally, including SnAtivo. An entry
                    // the server deactivates therefore drops out of CarregarAtivos on the next
                    // read.
                    linhaTempoModel.CdPessoa = item.CdPessoa;
                    linhaTempoModel.CdResponsavel = item.CdResponsavel;
                    linhaTempoModel.CdCliente = item.CdCliente;
                    linhaTempoModel.CdMenu = item.CdMenu;
                    linhaTempoModel.CdTurmaEtapa = item.CdTurmaEtapa;
                    linhaTempoModel.CdTurma = item.CdTurma;
                    linhaTempoModel.CdDisciplina = item.CdDisciplina;
                    linhaTempoModel.CdChaveInformacao = item.CdChaveInformacao;
                    linhaTempoModel.CdRegraNotificacao = item.CdRegraNotificacao;
                    linhaTempoModel.DtExibicao = item.DtExibicao;
                    linhaTempoModel.DsTitulo = item.DsTitulo;
                    linhaTempoModel.DsMensagem = item.DsMensagem;
                    linhaTempoModel.DsTituloTelaDetalhe = item.DsTituloTelaDetalhe;
                    linhaTempoModel.SnAtivo = item.SnAtivo;

                    // Only a person's entries get receipt handling. General entries keep the
                    // DtRecebido, DtLido and SnLido they already had locally.
                    if (item.CdPessoa.HasValue)
                    {
                        // Item chegou no app
                        if (!item.DtRecebido.HasValue && linhaTempoModel.DtRecebido == default(DateTimeOffset))
                        {
                            // This runs only when neither the server nor the local row has a
                            // receipt date. Example: the first sync stamps DtRecebido with dt and
                            // queues one receipt. A second sync before upload sees a non-default
                            // DtRecebido and queues nothing.
                            linhaTempoModel.DtRecebido = dt;
                            tempRealm.Add(CriarControleConteudo(linhaTempoModel, dt, null), update: false);
                        }
                        else if (item.DtRecebido.HasValue)
                        {
                            // A server date replaces the local one. If the server has none but the
                            // row already has one, neither branch runs and the local date stays.
                            linhaTempoModel.DtRecebido = item.DtRecebido.Value;
                        }

                        // For example, a server DtLido of null sets SnLido false even after a
                        // local MarcarLido. The read receipt that call queued is left in place.
                        linhaTempoModel.DtLido = item.DtLido;
                        linhaTempoModel.SnLido = item.DtLido.HasValue;
                    }

                    // Newly created rows are inserted here. Rows found by Find are already
                    // managed, so the assignments above changed them in place.
                    tempRealm.Add(linhaTempoModel, update: false);
                }
            });
        }

        /// <summary>
        /// Active entries of the school, newest first.
        /// </summary>
        private IList<LinhaTempoModel> CarregarAtivos(int cdCliente)
        {
            // ToList materialises the result, so the callers' later Where, Skip and Take run in
            // memory over all the school's active entries.
            return RealmPlugin.Instance.GetRealm()
                                      .All<LinhaTempoModel>()
                                      .Where(l => l.CdCliente == cdCliente)
                                      .Where(l => l.SnAtivo == true)
                                      .OrderByDescending(l => l.DtExibicao)
                                      .ToList();
        }

        /// <summary>
        /// Keeps the entries of the given menus and returns page nrPagina (from 1) of nrQtdItens.
        /// </summary>
        private IList<LinhaTempoModel> Paginar(IEnumerable<LinhaTempoModel> linhaTempo, IList<int> codigosMenus, int nrQtdItens, int nrPagina)
        {
            // Entries without a CdMenu are never returned. The menu filter runs before paging, so
            // pages count only visible entries. Example: nrPagina 3 with nrQtdItens 20 skips 40
            // and takes up to 20. A page past the end gives an empty list.
            return linhaTempo.Where(l => l.CdMenu.HasValue && codigosMenus.Contains(l.CdMenu.Value))
                             .Skip((nrPagina - 1) * nrQtdItens)
                             .Take(nrQtdItens)
                             .ToList();
        }

        /// <summary>
        /// Builds a receipt awaiting send under the timeline key _cdChave, with a new Guid as its
        /// id. Each caller passes exactly one of the two dates.
        /// </summary>
        private ControleConteudoModel CriarControleConteudo(LinhaTempoModel linhaTempoModel, DateTimeOffset? dtRecebido, DateTimeOffset? dtLido)
        {
            // DtControle takes dtRecebido when present and dtLido otherwise, so at least one must
            // be non-null. A missing CdResponsavel, CdPessoa or CdCliente becomes 0 through
            // GetValueOrDefault.
            return new ControleConteudoModel
            {
                Id = Guid.NewGuid().ToString(),
                CdChave = _cdChave,
                CdConteudo = linhaTempoModel.CdLinhaTempo,
                CdResponsavel = linhaTempoModel.CdResponsavel.GetValueOrDefault(),
                CdAluno = linhaTempoModel.CdPessoa.GetValueOrDefault(),
                CdCliente = linhaTempoModel.CdCliente.GetValueOrDefault(),
                DtRecebido = dtRecebido,
                DtLido = dtLido,
                DtControle = dtRecebido ?? dtLido.Value,
                CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
            };
        }
    }
}
