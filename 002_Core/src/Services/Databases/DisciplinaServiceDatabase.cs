/*
 * Builds per-discipline summaries for a student's enrollment from the local Realm store and keeps
 * the discipline table in step with server data. CarregaDados picks the active course disciplines
 * that the student has an active individual record for in the enrollment's current term. The three
 * plural loaders run CarregaDados and then build one lesson, report-card or support-material entry
 * per discipline through the matching singular loader. The singular loaders take their counts and
 * grades from the injected repositories instead of querying those tables here. Sincronizar upserts
 * disciplines by code in one write transaction.
 */
using Core.DTOs;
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
    public class DisciplinaServiceDatabase : IDisciplinaRepository
    {
        /// <summary>
        /// Repositories injected by the constructor: _fichaIndividual and _fiProva feed
        /// CarregarDisciplinaBoletim, and _aulaAluno feeds CarregarDisciplinaAula.
        /// </summary>
        private readonly IFichaIndividualRepository _fichaIndividual;
        private readonly IFiProvaRepository _fiProva;
        private readonly IAulaAlunoRepository _aulaAluno;
        private readonly IMaterialApoioRepository _materialApoio;

        public DisciplinaServiceDatabase(IFichaIndividualRepository fichaIndividual, IFiProvaRepository fiProva, IAulaAlunoRepository aulaAluno, IMaterialApoioRepository materialApoio)
        {
            _fichaIndividual = fichaIndividual;
            _fiProva = fiProva;
            _aulaAluno = aulaAluno;
            _materialApoio = materialApoio;
        }

        /// <summary>
        /// Returns the active disciplines of the enrollment's course that the student has an active
        /// individual record for in the enrollment's term, sorted by name.
        /// </summary>
        public IList<DisciplinaModel> CarregaDados(MatriculaModel matriculaModel)
        {
            // A missing enrollment, class or course yields an empty list, so each plural loader
            // below also returns an empty list.
            if (matriculaModel?.ObjTurma?.ObjCurso == null)
            {
                return new List<DisciplinaModel>();
            }

            var realm = RealmPlugin.Instance.GetRealm();

            var disciplinasCursoRetorno = new List<DisciplinaModel>();
            // The course match compares linked Realm objects, so a discipline whose course link is
            // null never matches.
            var disciplinasCurso = realm.All<DisciplinaModel>().Where(d => d.ObjCurso == matriculaModel.ObjTurma.ObjCurso).Where(d => d.SnAtivo == true).ToList();
            // GroupBy runs in memory after ToList and keeps one record per term and discipline
            // code, so a discipline with records in several stages counts once. The key reads
            // through ObjTurmaEtapa.ObjTurma and ObjDisciplina, so each active record of the
            // person needs those links set. Example: records for discipline 7 in stages 1, 2 and 3
            // of term A, plus one in term B, reduce to one for (A, 7) and one for (B, 7).
            var fichasIndividuais = realm.All<FichaIndividualModel>().Where(fi => fi.ObjPessoa == matriculaModel.ObjPessoa).Where(fi => fi.SnAtivo == true)
                .ToList().GroupBy(fi => new { fi.ObjTurmaEtapa.ObjTurma.DsAnosemestre, fi.ObjDisciplina.CdDisciplina }).Select(grp => grp.First()).ToList();

            var anoSemestreVigente = matriculaModel.ObjTurma.DsAnosemestre;

            foreach (var fichaIndividual in fichasIndividuais)
            {
                // Only records from the enrollment's own term count; in the example above, with
                // term A current, the (B, 7) record is skipped.
                if (fichaIndividual.ObjTurmaEtapa.ObjTurma.DsAnosemestre == anoSemestreVigente)
                {
                    foreach (var disciplinaCurso in disciplinasCurso)
                    {
                        // CdDisciplina is the primary key of the discipline table, and the records
                        // were reduced to one per code and term, so each discipline is added at
                        // most once.
                        if (disciplinaCurso.CdDisciplina == fichaIndividual.ObjDisciplina.CdDisciplina)
                        {
                            disciplinasCursoRetorno.Add(disciplinaCurso);
                        }
                    }
                }
            }
            return disciplinasCursoRetorno.OrderBy(d => d.DsDisciplina).ToList();
        }

        /// <summary>
        /// Builds the lesson summary for one discipline from four _aulaAluno queries scoped to the
        /// stage, discipline and person. A discipline counts as having lessons when the total is
        /// above zero, and as read when nothing is unread. For example, 12 lessons with 3 unread
        /// give SnAulaLancada true, SnLido false and NrNaoLido 3.
        /// </summary>
        public AulaDTO CarregarDisciplinaAula(DisciplinaModel disciplinaModel, MatriculaModel matriculaModel, TurmaEtapaModel turmaEtapaModel, PessoaModel pessoaModel)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            var totalAulas = _aulaAluno.CarregarTotalAulas(turmaEtapaModel, disciplinaModel, pessoaModel);
            var totalFaltas = _aulaAluno.CarregarTotalFaltas(turmaEtapaModel, disciplinaModel, pessoaModel);
            var totalNaoLido = _aulaAluno.CarregarTotalNaoLidoPorTurmaDisciplinaPessoa(turmaEtapaModel, disciplinaModel, pessoaModel);

            var snAulaLancada = false;
            if (totalAulas > 0)
            {
                snAulaLancada = true;
            }

            var percentualFrequencia = _aulaAluno.CarregarPercentualFrequencia(turmaEtapaModel, disciplinaModel, pessoaModel);

            return new AulaDTO
            {
                CdDisciplina = disciplinaModel.CdDisciplina,
                DsDisciplina = disciplinaModel.DsDisciplina,
                NrFalta = totalFaltas,
                SnLido = totalNaoLido == 0,
                NrNaoLido = totalNaoLido,
                SnAulaLancada = snAulaLancada,
                DsPercentualFrequencia = percentualFrequencia
            };
        }

        /// <summary>
        /// Combines the individual record for the stage with the count of unread exam results. With
        /// no record, grades and status text stay null, the colour falls back to white and
        /// SnSituacaoMatricula to false, so the entry still appears.
        /// </summary>
        public BoletimDTO CarregarDisciplinaBoletim(DisciplinaModel disciplinaModel, MatriculaModel matriculaModel, TurmaEtapaModel turmaEtapaModel, PessoaModel pessoaModel)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            var fichaIndividualModel = _fichaIndividual.CarregarFichaPorTurmaDisciplinaPessoa(turmaEtapaModel, disciplinaModel, pessoaModel);
            var totalNaoLido = _fiProva.CarregarTotalNaoLidoPorTurmaDisciplinaPessoa(turmaEtapaModel, disciplinaModel, pessoaModel);

            return new BoletimDTO
            {
                CdDisciplina = disciplinaModel.CdDisciplina,
                DsDisciplina = disciplinaModel.DsDisciplina,
                VlNota = fichaIndividualModel?.VlNota,
                VlMediaFinal = fichaIndividualModel?.VlMediaFinal,
                DsSituacaoMatricula = fichaIndividualModel?.DsSituacaoMatricula,
                DsSituacaoCor = fichaIndividualModel != null ? fichaIndividualModel.DsSituacaoCor : "#ffffff",
                SnSituacaoMatricula = fichaIndividualModel != null ? fichaIndividualModel.SnSituacaoMatricula : false,
                SnLido = totalNaoLido == 0,
                NrNaoLido = totalNaoLido
            };
        }

        /// <summary>
        /// A null result means no support material, and CarregarDisciplinasMaterialApoio leaves
        /// such disciplines out.
        /// </summary>
        public MaterialApoioDTO CarregarDisciplinaMaterialApoio(DisciplinaModel disciplinaModel, MatriculaModel matriculaModel)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            var qtdMateriais = 0;

            if (qtdMateriais == 0)
            {
                return null;
            }

            var totalNaoLido = 0;

            return new MaterialApoioDTO
            {
                CdDisciplina = disciplinaModel.CdDisciplina,
                DsDisciplina = disciplinaModel.DsDisciplina,
                NrQtdMateriais = qtdMateriais,
                SnLido = totalNaoLido == 0,
                NrNaoLido = totalNaoLido
            };
        }

        /// <summary>
        /// Entries keep the name order from CarregaDados, one per discipline;
        /// CarregarDisciplinasBoletim works the same way.
        /// </summary>
        public IList<AulaDTO> CarregarDisciplinasAula(MatriculaModel matriculaModel, TurmaEtapaModel turmaEtapaModel, PessoaModel pessoaModel)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            var retorno = new List<AulaDTO>();

            var disciplinas = CarregaDados(matriculaModel);
            foreach (var disciplina in disciplinas)
            {
                var dados = CarregarDisciplinaAula(disciplina, matriculaModel, turmaEtapaModel, pessoaModel);
                retorno.Add(dados);
            }
            return retorno;
        }

        public IList<BoletimDTO> CarregarDisciplinasBoletim(MatriculaModel matriculaModel, TurmaEtapaModel turmaEtapaModel, PessoaModel pessoaModel)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            var retorno = new List<BoletimDTO>();

            var disciplinas = CarregaDados(matriculaModel);
            foreach (var disciplina in disciplinas)
            {
                var dados = CarregarDisciplinaBoletim(disciplina, matriculaModel, turmaEtapaModel, pessoaModel);
                retorno.Add(dados);
            }
            return retorno;
        }

        /// <summary>
        /// Unlike the other two plural loaders, this one skips disciplines whose entry is null, so
        /// its list can be shorter than the discipline list.
        /// </summary>
        public IList<MaterialApoioDTO> CarregarDisciplinasMaterialApoio(MatriculaModel matriculaModel)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            var retorno = new List<MaterialApoioDTO>();

            var disciplinas = CarregaDados(matriculaModel);
            foreach (var disciplina in disciplinas)
            {
                var dados = CarregarDisciplinaMaterialApoio(disciplina, matriculaModel);
                if (dados != null)
                {
                    retorno.Add(dados);
                }
            }
            return retorno;
        }

        /// <summary>
        /// Looks up by primary key and returns null when the code is not stored.
        /// </summary>
        public DisciplinaModel CarregarPorId(int id)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            return realm.Find<DisciplinaModel>(id);
        }

        /// <summary>
        /// Upserts every incoming discipline in a single write transaction, using the code as the
        /// key; lookups go through tempRealm, the instance the write runs on.
        /// </summary>
        public async Task Sincronizar(IList<Disciplina> disciplinas)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync((tempRealm) => {
                foreach (var disciplina in disciplinas)
                {
                    var model = tempRealm.Find<DisciplinaModel>(disciplina.CdDisciplina);
                    if (model == null)
                    {
                        model = new DisciplinaModel();
                        model.CdDisciplina = disciplina.CdDisciplina;
                    }
                    // The course link is null when the course is not yet stored, which keeps the
                    // discipline out of CarregaDados, so courses need syncing first.
                    model.ObjCurso = tempRealm.Find<CursoModel>(disciplina.CdCurso);
                    model.DsDisciplina = disciplina.DsDisciplina;
                    model.DsCodigoDisciplina = disciplina.DsCodigoDisciplina;
                    model.SnAtivo = disciplina.SnAtivo;

                    tempRealm.Add(model, update: false);
                }
            });
        }
    }
}
