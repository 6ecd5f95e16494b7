/*
 * Keeps a single application configuration record, always under the same key, that holds the
 * selected profile and the last synchronization time. Carregar and CarregarCliente read it. The
 * Salvar overloads create the record if it is absent before writing. SalvarDataSincronizacao,
 * SalvarMatriculaPerfilSelecionado and SalvarPerfilSelecionado do nothing when it does not exist
 * yet. Sincronizar runs after a data sync: it stamps the time and selects a profile for the first
 * synced person, or, when no person is given and no profile is selected, for the first stored
 * person.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Exceptions;
using Core.Interfaces;
using Core.Models;
using Core.Constants;
using Core.Plugins;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Core.Services.Databases
{
    public class ConfiguracaoServiceDatabase : IConfiguracaoRepository
    {
        /// <summary>
        /// Key of the one configuration record that every method reads and writes.
        /// </summary>
        private readonly int _cdConfiguracao = 1;

        public ConfiguracaoModel Carregar()
        {
            return RealmPlugin.Instance
                              .GetRealm()
                              .Find<ConfiguracaoModel>(_cdConfiguracao);
        }

        public ClienteModel CarregarCliente()
        {
            var configuracao = Carregar();

            // Walks from the selected profile to its person and then to the client. A missing
            // configuration or profile yields null here, which leads to the exception below.
            var clienteModel = configuracao?.ObjPerfilSelecionado?.ObjPessoa.ObjCliente;

            if (clienteModel == null)
                throw new MobileException(ExceptionConstant.ImpossivelCarregarInformacoesCliente);

            return clienteModel;
        }

        public void Salvar(ConfiguracaoModel configuracaoModel)
        {
            Realm realm = RealmPlugin.Instance.GetRealm();

            var configuracaoModelExistente = realm.Find<ConfiguracaoModel>(_cdConfiguracao);

            // A new record is built outside the transaction and is only stored by the Add inside
            // it. An existing one is already managed, so its changes have to happen inside Write.
            if (configuracaoModelExistente == null)
            {
                configuracaoModelExistente = new ConfiguracaoModel()
                {
                    CdConfiguracao = _cdConfiguracao
                };
            }

            realm.Write(() =>
            {
                configuracaoModelExistente.ObjPerfilSelecionado = configuracaoModel.ObjPerfilSelecionado;
                configuracaoModelExistente.DtUltimaSincronizacao = configuracaoModel.DtUltimaSincronizacao;
                realm.Add(configuracaoModelExistente);
            });
        }

        public void Salvar(DateTimeOffset dtUltimaSincronizacao)
        {
            Realm realm = RealmPlugin.Instance.GetRealm();

            var configuracaoModelExistente = realm.Find<ConfiguracaoModel>(_cdConfiguracao);

            if (configuracaoModelExistente == null)
            {
                configuracaoModelExistente = new ConfiguracaoModel()
                {
                    CdConfiguracao = _cdConfiguracao
                };
            }

            realm.Write(() =>
            {
                configuracaoModelExistente.DtUltimaSincronizacao = dtUltimaSincronizacao;
                realm.Add(configuracaoModelExistente);
            });
        }

        public void SalvarDataSincronizacao(DateTimeOffset dtSincronizacao)
        {
            Realm realm = RealmPlugin.Instance.GetRealm();
            var configuracaoModelExistente = realm.Find<ConfiguracaoModel>(_cdConfiguracao);

            // Unlike Salvar(DateTimeOffset), this method never creates the record, so the time is
            // dropped when no configuration exists yet.
            if (configuracaoModelExistente == null)
                return;

            realm.Write(() =>
            {
                configuracaoModelExistente.DtUltimaSincronizacao = dtSincronizacao;
                realm.Add(configuracaoModelExistente);
            });
        }

        public void SalvarMatriculaPerfilSelecionado(MatriculaModel matriculaModel)
        {
            Realm realm = RealmPlugin.Instance.GetRealm();

            var configuracaoModelExistente = realm.Find<ConfiguracaoModel>(_cdConfiguracao);

            if (configuracaoModelExistente == null)
                return;

            realm.Write(() =>
            {
                configuracaoModelExistente.ObjPerfilSelecionado.ObjMatriculaSelecionada = matriculaModel;
                realm.Add(configuracaoModelExistente);
            });
        }

        public void SalvarPerfilSelecionado(PerfilModel perfilModel)
        {
            Realm realm = RealmPlugin.Instance.GetRealm();

            var configuracaoModelExistente = realm.Find<ConfiguracaoModel>(_cdConfiguracao);

            if (configuracaoModelExistente == null)
                return;

            realm.Write(() =>
            {
                configuracaoModelExistente.ObjPerfilSelecionado = perfilModel;
                realm.Add(configuracaoModelExistente);
            });
        }

        public async Task Sincronizar(DateTimeOffset dtUltimaSincronizacao, IList<Pessoa> pessoas = null)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                PessoaModel pessoaModel = null;
                PerfilModel perfilModel = null;

                // Only the first person in the list is considered. A null or empty list leaves
                // cdPessoa empty and skips this block.
                int? cdPessoa = pessoas?.FirstOrDefault()?.CdPessoa;

                if (cdPessoa.HasValue)
                {
                    pessoaModel = tempRealm.Find<PessoaModel>(cdPessoa.Value);

                    // Returning from the write delegate ends it before the configuration is
                    // touched. A person or profile that is not yet stored therefore leaves the
                    // timestamp unchanged.
                    if (pessoaModel == null)
                        return;

                    perfilModel = tempRealm.All<PerfilModel>().Where(p => p.ObjPessoa == pessoaModel).FirstOrDefault();

                    if (perfilModel == null)
                        return;
                }
                var configuracaoModelExistente = tempRealm.Find<ConfiguracaoModel>(_cdConfiguracao);

                if (configuracaoModelExistente == null)
                {
                    configuracaoModelExistente = new ConfiguracaoModel()
                    {
                        CdConfiguracao = _cdConfiguracao
                    };
                }

                // When the record already exists it is managed, so this timestamp is kept even if
                // a return below fires. A new record is only stored by the final Add.
                configuracaoModelExistente.DtUltimaSincronizacao = dtUltimaSincronizacao;

                if (perfilModel != null)
                {
                    configuracaoModelExistente.ObjPerfilSelecionado = perfilModel;
                }
                else if (configuracaoModelExistente.ObjPerfilSelecionado == null)
                {
                    // Fallback for when no person was given and nothing is selected. For example,
                    // with pessoas null, no selected profile and a first stored person who has a
                    // profile, that profile becomes the selection.
                    pessoaModel = tempRealm.All<PessoaModel>().FirstOrDefault();

                    if (pessoaModel == null)
                        return;

                    perfilModel = tempRealm.All<PerfilModel>().Where(p => p.ObjPessoa == pessoaModel).FirstOrDefault();

                    if (perfilModel == null)
                        return;

                    configuracaoModelExistente.ObjPerfilSelecionado = perfilModel;
                }

                tempRealm.Add(configuracaoModelExistente);
            });
        }
    }
}
