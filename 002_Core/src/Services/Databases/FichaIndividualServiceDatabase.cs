/*
 * Reads and stores a student's individual grade records in the local Realm store. The reader
 * filters on person, discipline, stage number and the active flag, and Sincronizar upserts server
 * records by their code in one write transaction. DisciplinaServiceDatabase reads these records
 * for the report card and reads all of a person's active records directly in CarregaDados.
 */
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Realms;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class FichaIndividualServiceDatabase : IFichaIndividualRepository
    {
        /// <summary>
        /// The stage is matched by the NrEtapa copied from turmaEtapaModel, not by the linked stage
        /// object. If several active records match, the first one Realm returns is used; if none
        /// match, the result is null.
        /// </summary>
        public FichaIndividualModel CarregarFichaPorTurmaDisciplinaPessoa(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            return realm.All<FichaIndividualModel>().Where(f => f.ObjPessoa == pessoaModel).Where(f => f.ObjDisciplina == disciplinaModel).Where(f => f.NrEtapa == turmaEtapaModel.NrEtapa).Where(f => f.SnAtivo == true).FirstOrDefault();
        }

        public async Task Sincronizar(IList<FichasIndividual> fichasIndividuais)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync((tempRealm) => {
                foreach (var fichaIndividual in fichasIndividuais)
                {
                    var model = tempRealm.Find<FichaIndividualModel>(fichaIndividual.CdFichaIndividual);
                    if (model == null)
                    {
                        model = new FichaIndividualModel();
                        model.CdFichaIndividual = fichaIndividual.CdFichaIndividual;
                    }
                    // Links are resolved in tempRealm and stay null when the stage, discipline or
                    // person is not yet stored. CarregaDados reads through ObjTurmaEtapa and
                    // ObjDisciplina, so those rows must be synced first.
                    model.ObjTurmaEtapa = tempRealm.Find<TurmaEtapaModel>(fichaIndividual.CdTurmaEtapa);
                    model.ObjDisciplina = tempRealm.Find<DisciplinaModel>(fichaIndividual.CdDisciplina);
                    model.ObjPessoa = tempRealm.Find<PessoaModel>(fichaIndividual.CdPessoa);
                    model.NrEtapa = fichaIndividual.NrEtapa;
                    model.VlNota = fichaIndividual.VlNota;
                    model.VlNotaSa = fichaIndividual.VlNotaSa;
                    model.VlAjuste = fichaIndividual.VlAjuste;
                    model.VlExame = fichaIndividual.VlExame;
                    model.VlFalta = fichaIndividual.VlFalta;
                    model.VlExameFinal = fichaIndividual.VlExameFinal;
                    model.VlMediaFinal = fichaIndividual.VlMediaFinal;
                    model.VlSegundaEpoca = fichaIndividual.VlSegundaEpoca;
                    model.VlMediaAnual = fichaIndividual.VlMediaAnual;
                    model.DsParecerDescritivo = fichaIndividual.DsParecerDescritivo;
                    model.DsSituacaoMatricula = fichaIndividual.DsSituacaoMatricula;
                    model.DsSituacaoCor = fichaIndividual.DsSituacaoCor;
                    model.SnSituacaoMatricula = fichaIndividual.SnSituacaoMatricula;
                    model.SnAtivo = fichaIndividual.SnAtivo;

                    tempRealm.Add(model, update: false);
                }
            });
        }
    }
}
