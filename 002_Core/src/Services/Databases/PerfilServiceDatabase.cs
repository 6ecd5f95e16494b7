/*
 * Manages the local PerfilModel profiles, each pairing a stored person with a selected enrollment.
 * Lookups and the management list read profiles ordered by person code, and ApagarPorId deletes
 * one in its own write transaction. Sincronizar creates at most one profile for each synchronized
 * person who has none yet, choosing the enrollment through three fallbacks over that person's
 * enrollments. It never changes existing profiles, and it only finds people and enrollments, so
 * both must already be stored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.DTOs;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;

namespace Core.Services.Databases
{
    public class PerfilServiceDatabase : IPerfilRepository
    {
        /// <summary>
        /// An unknown id returns without opening a write transaction.
        /// </summary>
        public void ApagarPorId(string id)
        {
            Realms.Realm realm = RealmPlugin.Instance.GetRealm();
            PerfilModel perfilModel = realm.Find<PerfilModel>(id);

            if (perfilModel == null)
            {
                return;
            }

            realm.Write(() => { realm.Remove(perfilModel); });
        }

        public PerfilModel CarregaPadrao()
        {
            throw new System.NotImplementedException();
        }

        public PerfilModel CarregaPorId(string id)
        {
            return RealmPlugin.Instance.GetRealm().Find<PerfilModel>(id);
        }

        public IList<PerfilModel> CarregarDados()
        {
            return RealmPlugin.Instance.GetRealm().All<PerfilModel>()
                                                    .OrderBy(p => p.ObjPessoa.CdPessoa)
                                                    .ToList();
        }

        /// <summary>
        /// Builds one DTO per stored profile in person-code order, taking the person name and the
        /// client description through the linked objects.
        /// </summary>
        public IList<PerfilDTO> CarregarDadosGerenciamento(PerfilModel perfilSelecionado)
        {
            Realms.Realm realmInstance = RealmPlugin.Instance.GetRealm();
            List<PerfilDTO> lstPerfis = new List<PerfilDTO>();
            IList<PerfilModel> lstPerfisModel = realmInstance.All<PerfilModel>().OrderBy(p => p.ObjPessoa.CdPessoa).ToList();

            foreach (PerfilModel perfilModel in lstPerfisModel)
            {
                // SnSelecionado is true for each profile whose selected enrollment has the same
                // CdMatricula as the given profile's; with a null profile or no selected
                // enrollment the left side is null and no entry is flagged.
                lstPerfis.Add(new PerfilDTO
                {
                    CdPessoa = perfilModel.ObjPessoa.CdPessoa,
                    CdPerfil = perfilModel.CdPerfil,
                    DsNome = perfilModel.ObjPessoa.DsNome,
                    DsCliente = perfilModel.ObjPessoa.ObjCliente.DsCliente,
                    SnSelecionado = perfilSelecionado?.ObjMatriculaSelecionada?.CdMatricula == perfilModel.ObjMatriculaSelecionada.CdMatricula
                });
            }

            return lstPerfis;
        }

        /// <summary>
        /// Returns the first profile linked to that person, or null.
        /// </summary>
        public PerfilModel CarregarPerfilPessoa(PessoaModel pessoaModel)
        {
            return RealmPlugin.Instance.GetRealm().All<PerfilModel>()
                                                    .Where(p => p.ObjPessoa == pessoaModel)
                                                    .FirstOrDefault();
        }

        public void ConfiguraPadrao(PerfilModel perfilModel)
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
                    // A person not yet stored locally gets no profile.
                    PessoaModel pessoaModel = tempRealm.Find<PessoaModel>(pessoa.CdPessoa);

                    if (pessoaModel != null)
                    {
                        PerfilModel perfilModel = tempRealm.All<PerfilModel>()
                                                           .Where(p => p.ObjPessoa == pessoaModel)
                                                           .FirstOrDefault();

                        // Profiles are only created here: a person who already has one keeps it,
                        // along with its selected enrollment, untouched.
                        if (perfilModel == null)
                        {
                            MatriculaModel matriculaModel = null;
                            // The person's enrollments are loaded into a list once, and the three
                            // helpers below filter that list in memory.
                            List<MatriculaModel> lstMatriculas = tempRealm.All<MatriculaModel>().Where(m => m.ObjPessoa == pessoaModel).ToList();

                            // The choice order is: first an active, enrolled record in the
                            // client's DsAnoSemestreAtual; failing that, the active, enrolled
                            // record with the greatest DsAnosemestre; failing that, any record
                            // with the greatest DsAnosemestre. Example: with P active and
                            // enrolled, and Q inactive, where Q holds the current value and sorts
                            // above P, step one finds nothing, step two picks P and step three is
                            // not reached.
                            matriculaModel = CarregarPrimeiraMatriculaAtivaPorAnoSemestreEspecifico(lstMatriculas, pessoaModel.ObjCliente.DsAnoSemestreAtual);

                            if (matriculaModel == null)
                            {
                                matriculaModel = CarregarPrimeiraMatriculaAtivaPorAnoSemestreMaisRecente(lstMatriculas);
                            }

                            if (matriculaModel == null)
                            {
                                matriculaModel = CarregarPrimeiraMatriculaEncontradaPorAnoSemestreMaisRecente(lstMatriculas);
                            }

                            // A person with no enrollment at all gets no profile; the next sync
                            // tries again, because the profile is still missing.
                            if (matriculaModel != null)
                            {
                                perfilModel = new PerfilModel
                                {
                                    CdPerfil = System.Guid.NewGuid().ToString(),
                                    ObjPessoa = pessoaModel,
                                    ObjMatriculaSelecionada = matriculaModel
                                };

                                tempRealm.Add(perfilModel, false);
                            }
                        }
                    }
                }
            });
        }

        MatriculaModel CarregarPrimeiraMatriculaAtivaPorAnoSemestreEspecifico(IList<MatriculaModel> matriculas, string dsAnosemestre)
        {
            // Returns the first match in list order; DsAnosemestre is compared by exact string
            // equality.
            return matriculas.Where(m => m.ObjTurma.DsAnosemestre == dsAnosemestre)
                                .Where(m => m.SnAtivo == true)
                                .Where(m => m.SnMatriculado == true)
                                .FirstOrDefault();
        }

        MatriculaModel CarregarPrimeiraMatriculaAtivaPorAnoSemestreMaisRecente(IList<MatriculaModel> matriculas)
        {
            // Sorts DsAnosemestre as strings in descending order, so the greatest value wins; ties
            // keep their list order.
            return matriculas.OrderByDescending(m => m.ObjTurma.DsAnosemestre)
                                .Where(m => m.SnAtivo == true)
                                .Where(m => m.SnMatriculado == true)
                                .FirstOrDefault();
        }

        MatriculaModel CarregarPrimeiraMatriculaEncontradaPorAnoSemestreMaisRecente(List<MatriculaModel> matriculas)
        {
            // The last resort ignores both flags and returns the record with the greatest
            // DsAnosemestre, or null for an empty list.
            return matriculas.OrderByDescending(m => m.ObjTurma.DsAnosemestre).FirstOrDefault();
        }
    }
}
