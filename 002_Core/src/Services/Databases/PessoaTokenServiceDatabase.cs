/*
 * Keeps the push-notification rows (PessoaTokenModel), one per person code, in the local Realm
 * database and builds the Token list sent to the server. Salvar creates or updates a row for each
 * distinct CdResponsavel among the stored people. Adicionar then copies the device id and flag of
 * an existing row to a new person, and AtivarDesativarTokens sets the flag on every row.
 * CarregarDadosEnvioAsync pairs each row with the current push token obtained from
 * IPushNotification.
 */
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class PessoaTokenServiceDatabase : IPessoaTokenRepository
    {
        IPessoaRepository _pessoa;
        IPushNotification _pushNotification;

        public PessoaTokenServiceDatabase(IPessoaRepository pessoa, IPushNotification pushNotification)
        {
            _pessoa = pessoa;
            _pushNotification = pushNotification;
        }

        public IList<PessoaTokenModel> CarregarDados()
        {
            return RealmPlugin.Instance.GetRealm().All<PessoaTokenModel>().ToList();
        }

        /// <summary>
        /// SnAtivo is always true in the built Token; the device id and notification flag come from
        /// the stored row, and the push token comes from the caller.
        /// </summary>
        private Token GerarObjetoToken(PessoaTokenModel pessoaToken, int cdPessoa, string dsToken)
        {
            return new Token()
            {
                CdPessoa = cdPessoa,
                DsIdDispositivo = pessoaToken.DsIdDispositivo,
                SnNotificacao = pessoaToken.SnNotificacao,
                SnAtivo = true,
                DsToken = dsToken
            };
        }

        /// <summary>
        /// The push token is requested once and shared by every Token, so all entries carry the
        /// same DsToken; with no stored rows the list is empty.
        /// </summary>
        public async Task<List<Token>> CarregarDadosEnvioAsync()
        {
            RealmPlugin.Instance.GetRealm();

            string dsIdentificadorNotificacao = await _pushNotification.GetTokenAsync();

            List<Token> lstToken = new List<Token>();

            foreach (PessoaTokenModel token in CarregarDados())
            {
                lstToken.Add(GerarObjetoToken(token, token.CdPessoa, dsIdentificadorNotificacao));
            }

            return lstToken; 
        }

        public async Task Salvar(bool snNotificacao, string dsIdDispositivo)
        {
            Realms.Realm realm = RealmPlugin.Instance.GetRealm();

            await realm.WriteAsync(tempRealm =>
            {

                // With no stored people nothing is written, so if no row existed before,
                // VerificarSolicitacao still returns false.
                var allPeople = tempRealm.All<PessoaModel>().ToList();

                if (allPeople.Count > 0)
                {
                    // Grouping by CdResponsavel and taking each group's key yields each distinct
                    // responsavel code once. Example: people with responsaveis 10, 10 and 20
                    // produce rows for 10 and 20.
                    var peopleResponsaveisId = allPeople.GroupBy(p => p.CdResponsavel)
                                                        .Select(grp => grp.First().CdResponsavel)
                                                        .ToList();

                    foreach (var cdResponsavel in peopleResponsaveisId)
                    {
                        var pessoaToken = tempRealm.All<PessoaTokenModel>().Where(pt => pt.CdPessoa == cdResponsavel).FirstOrDefault();

                        if (pessoaToken == null)
                        {
                            pessoaToken = new PessoaTokenModel
                            {
                                CdPessoa = cdResponsavel
                            };
                        }

                        // New and existing rows alike receive the device id and flag passed in.
                        pessoaToken.DsIdDispositivo = dsIdDispositivo;
                        pessoaToken.SnNotificacao = snNotificacao;

                        tempRealm.Add(pessoaToken, false);
                    }
                }
            });
        }

        /// <summary>
        /// True as soon as any row exists, for example after Salvar has run with at least one
        /// stored person.
        /// </summary>
        public bool VerificarSolicitacao()
        {
            return RealmPlugin.Instance.GetRealm().All<PessoaTokenModel>().Any();
        }

        public async Task Adicionar(int cdPessoa)
        {
            Realms.Realm realm = RealmPlugin.Instance.GetRealm();

            await realm.WriteAsync(tempRealm =>
            {
                // Settings are copied from the first row returned; when there is none, nothing is
                // added, so Salvar must have created a row first.
                PessoaTokenModel pessoaTokenExistente = tempRealm.All<PessoaTokenModel>().ToList().FirstOrDefault();

                if (pessoaTokenExistente == null)
                {
                    return;
                }

                string dsIdDispositivo = pessoaTokenExistente.DsIdDispositivo;
                bool snNotificacao = pessoaTokenExistente.SnNotificacao;

                // A person who already has a row keeps it unchanged.
                var pessoaToken = tempRealm.All<PessoaTokenModel>().Where(pt => pt.CdPessoa == cdPessoa).FirstOrDefault();

                if (pessoaToken != null)
                {
                    return;
                }

                pessoaToken = new PessoaTokenModel
                {
                    CdPessoa = cdPessoa,
                    DsIdDispositivo = dsIdDispositivo,
                    SnNotificacao = snNotificacao
                };

                tempRealm.Add(pessoaToken, false);
            });
        }

        public async Task AtivarDesativarTokens(bool snNotificacao)
        {
            Realms.Realm realm = RealmPlugin.Instance.GetRealm();

            await realm.WriteAsync(tempRealm =>
            {
                // Every row gets the same flag, and each stored device id is left as it is.
                foreach (PessoaTokenModel token in tempRealm.All<PessoaTokenModel>().ToList())
                {

                    token.SnNotificacao = snNotificacao;

                    tempRealm.Add(token, false);
                }
            });
        }
    }
}
