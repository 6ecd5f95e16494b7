/*
 * Stores the people synchronized from the server in the local Realm database and builds the
 * person-code strings used as sync filters. Sincronizar upserts people by CdPessoa in one write
 * transaction and links each one to a client found locally. The other methods read or delete
 * single rows, or read the whole table.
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
    public class PessoaServiceDatabase : IPessoaRepository
    {
        /// <summary>
        /// An unknown id returns without opening a write transaction.
        /// </summary>
        public void ApagarPorId(int id)
        {
            Realms.Realm realm = RealmPlugin.Instance.GetRealm();
            PessoaModel pessoaModel = realm.Find<PessoaModel>(id);

            if (pessoaModel == null)
            {
                return;
            }

            realm.Write(() => { realm.Remove(pessoaModel); });
        }

        public IList<PessoaModel> CarregaDados()
        {
            throw new System.NotImplementedException();
        }

        public PessoaModel CarregaPorId(int id)
        {
            return RealmPlugin.Instance.GetRealm().Find<PessoaModel>(id);
        }

        public string CarregarCdPessoas()
        {
            // Joins every stored CdPessoa with commas; for example, people 5, 7 and 9 give 5,7,9.
            var people = RealmPlugin.Instance.GetRealm().All<PessoaModel>().ToList().Select(p => p.CdPessoa).ToList();

            return string.Join(",", people);
        }

        public string CarregarFiltroSincronizacao()
        {
            // Groups come out in the order in which each CdResponsavel first appears in the loaded
            // list.
            var groupByCdResponsavel = RealmPlugin.Instance.GetRealm().All<PessoaModel>().ToList().GroupBy(p => p.CdResponsavel).ToList();

            var result = string.Empty;

            // The format is the CdResponsavel, a bar, then that group's person codes joined by
            // colons, with groups separated by commas. Example: people 1 and 2 under 10 and person
            // 3 under 20 give 10|1:2,20|3.
            foreach(var grupo in groupByCdResponsavel)
            {
                if (!string.IsNullOrEmpty(result))
                {
                    result += ",";
                }

                result += grupo.Key + "|";

                var people = grupo.Select(p => p.CdPessoa).ToList();

                var cdPessoas = string.Join(":", people);

                result += cdPessoas;

            }

            return result;
        }

        public PessoaModel CarregaSelecionado()
        {
            throw new System.NotImplementedException();
        }

        public void ConfiguraPadrao(PessoaModel pessoaModel)
        {
            throw new System.NotImplementedException();
        }

        public async Task Sincronizar(IList<Pessoa> pessoas)
        {
            Realms.Realm realm = RealmPlugin.Instance.GetRealm();

            await realm.WriteAsync(tempRealm =>
            {
                foreach (Pessoa pessoa in pessoas)
                {
                    PessoaModel pessoaModel = tempRealm.Find<PessoaModel>(pessoa.CdPessoa);

                    if (pessoaModel == null)
                    {
                        pessoaModel = new PessoaModel
                        {
                            CdPessoa = pessoa.CdPessoa
                        };
                    }

                    // The client link is reassigned on every sync; Find returns null when
                    // CdCliente is not stored, and that null replaces any earlier link.
                    pessoaModel.ObjCliente = tempRealm.Find<ClienteModel>(pessoa.CdCliente);
                    pessoaModel.CdResponsavel = pessoa.CdResponsavel;
                    pessoaModel.DsNome = pessoa.DsNome;
                    pessoaModel.SnFinanceiro = pessoa.SnFinanceiro;
                    pessoaModel.SnAtivo = pessoa.SnAtivo;

                    // Inserts a new person; an existing one is already stored, and the assignments
                    // above update it in place.
                    tempRealm.Add(pessoaModel, false);
                }
            });
        }
    }
}
