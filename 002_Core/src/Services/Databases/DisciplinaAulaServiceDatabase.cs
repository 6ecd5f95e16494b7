/*
 * Builds subject summaries for a student's enrollment from locally stored subject records and
 * keeps those records in sync with the API. Both loaders combine a stored DisciplinaAulaModel with
 * the unread lesson count from the injected IAulaRepository. They then decide whether the DTO
 * shows situation and attendance. That decision depends on the stage number, the comparison date
 * and the release dates for the period grade and the final exam. Sincronizar upserts records by
 * the combination of enrollment, class, stage and subject rather than by a single key.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Helpers;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Api = Core.DTOs.Api;

namespace Core.Services.Databases
{
    public class DisciplinaAulaServiceDatabase : IDisciplinaAulaRepository
    {
        /// <summary>
        /// Supplies the per-subject unread lesson counts that both loaders use.
        /// </summary>
        private readonly IAulaRepository _aula;

        public DisciplinaAulaServiceDatabase(IAulaRepository aula)
        {
            _aula = aula;
        }

        public IList<DisciplinaAulaDTO> CarregarDisciplinas(int cdMatricula, int nrEtapa, int cdTurmaMatricula, DateTimeOffset dtComparacao)
        {
            var listaDisciplinaAulaDTO = new List<DisciplinaAulaDTO>();
            // Lists only active subjects of this enrollment, stage and class enrollment, sorted by
            // DsDisciplina.
            var disciplinasModel = RealmPlugin.Instance.GetRealm()
                                                .All<DisciplinaAulaModel>()
                                                .Where(d => d.CdMatricula == cdMatricula)
                                                .Where(d => d.NrEtapa == nrEtapa)
                                                .Where(d => d.CdTurmaMatricula == cdTurmaMatricula)
                                                .Where(d => d.SnAtivo == true)
                                                .OrderBy(d => d.DsDisciplina)
                                                .ToList();

            foreach (DisciplinaAulaModel disciplinaModel in disciplinasModel)
            {
                // The count uses each record's own CdTurmaEtapa, so every subject is counted
                // against its own class stage.
                int aulasNaoLidas = _aula.CarregarTotalNaoLido(cdMatricula, disciplinaModel.CdTurmaEtapa, disciplinaModel.CdDisciplina);

                var disciplinaAulaDTO = new DisciplinaAulaDTO(disciplinaModel);
                disciplinaAulaDTO.NrNaoLido = aulasNaoLidas;
                // SnLido is true only when no lesson is unread. For example, 3 unread lessons give
                // NrNaoLido 3 and SnLido false.
                disciplinaAulaDTO.SnLido = aulasNaoLidas == 0;

                ControlarExibicaoDaSituacaoEFrequenciaDaDisciplina(disciplinaModel, dtComparacao, disciplinaAulaDTO);

                listaDisciplinaAulaDTO.Add(disciplinaAulaDTO);
            }

            return listaDisciplinaAulaDTO;
        }

        /// <summary>
        /// Only stage -3 gets a display call, and only once dtComparacao has reached DtLiberacaoMp.
        /// In every other case the DTO stays as its constructor built it.
        /// </summary>
        private void ControlarExibicaoDaSituacaoEFrequenciaDaDisciplina(DisciplinaAulaModel disciplinaAula, DateTimeOffset dtComparacao, DisciplinaAulaDTO disciplinaAulaDTO)
        {
            if (VerificarSeEhEtapaGeral(disciplinaAula.NrEtapa) &&
                DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, disciplinaAula.DtLiberacaoMp))
            {
                // Exam cases wait for the final exam release. For example, with SnFaltouExame true
                // and dtComparacao before DtLiberacaoExameFinal, the DTO shows the in-exam
                // situation. On or after that date it shows situation and attendance.
                if (VerificarSeSituacaoEhExameOuPossuiNotaDeExameOuFalta(disciplinaAula))
                {
                    if (DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, disciplinaAula.DtLiberacaoExameFinal))
                    {
                        disciplinaAulaDTO.MostrarSituacaoEFrequencia();
                    }
                    else
                    {
                        disciplinaAulaDTO.MostrarSituacaoEmExame();
                    }
                }
                else
                {
                    disciplinaAulaDTO.MostrarSituacaoEFrequencia();
                }
            }
        }

        /// <summary>
        /// Stages other than -3 never reach the display logic.
        /// </summary>
        private bool VerificarSeEhEtapaGeral(int nrEtapa)
        {
            return nrEtapa.Equals(-3);
        }

        /// <summary>
        /// Any one of three signals is enough: the exam situation flag, a missed exam, or a final
        /// exam grade being present, even a grade of zero.
        /// </summary>
        private bool VerificarSeSituacaoEhExameOuPossuiNotaDeExameOuFalta(DisciplinaAulaModel disciplinaAula)
        {
            if (disciplinaAula.SnSituacaoExame)
            {
                return true;
            }

            if (disciplinaAula.SnFaltouExame)
            {
                return true;
            }

            if (disciplinaAula.VlExameFinal.HasValue)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike CarregarDisciplinas, this ignores stage and class enrollment. If several active
        /// records match, the first one the query yields is returned, and null means none is
        /// active.
        /// </summary>
        public DisciplinaAulaDTO CarregarDisciplinaPorId(int cdMatricula, int cdTurmaEtapa, int cdDisciplina, DateTimeOffset dtComparacao)
        {
            var disciplinaModel = RealmPlugin.Instance.GetRealm()
                                               .All<DisciplinaAulaModel>()
                                               .Where(d => d.CdMatricula == cdMatricula)
                                               .Where(d => d.CdTurmaEtapa == cdTurmaEtapa)
                                               .Where(d => d.CdDisciplina == cdDisciplina)
                                               .Where(d => d.SnAtivo == true)
                                               .FirstOrDefault();

            if (disciplinaModel == null)
                return null;

            int aulasNaoLidas = _aula.CarregarTotalNaoLido(cdMatricula, cdTurmaEtapa, cdDisciplina);

            var disciplinaAulaDTO = new DisciplinaAulaDTO(disciplinaModel);
            disciplinaAulaDTO.NrNaoLido = aulasNaoLidas;
            disciplinaAulaDTO.SnLido = aulasNaoLidas == 0;

            ControlarExibicaoDaSituacaoEFrequenciaDaDisciplina(disciplinaModel, dtComparacao, disciplinaAulaDTO);

            return disciplinaAulaDTO;
        }

        public async Task Sincronizar(IList<Api.DisciplinaAula> disciplinaAulas)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach (var disciplina in disciplinaAulas)
                {
                    // Records are matched on the four fields below because no primary-key lookup
                    // is used. Inside the transaction, an object added for an earlier list entry
                    // is found again, so duplicate entries in the list overwrite the same record.
                    var disciplinaModel = tempRealm.All<DisciplinaAulaModel>()
                                                   .Where(d => d.CdMatricula == disciplina.CdMatricula)
                                                   .Where(d => d.CdTurma == disciplina.CdTurma)
                                                   .Where(d => d.NrEtapa == disciplina.NrEtapa)
                                                   .Where(d => d.CdDisciplina == disciplina.CdDisciplina)
                                                   .FirstOrDefault();

                    if (disciplinaModel == null)
                    {
                        // The four matching fields are set only when the record is created; all
                        // the fields below are overwritten on every sync.
                        disciplinaModel = new DisciplinaAulaModel()
                        {
                            CdMatricula = disciplina.CdMatricula,
                            CdTurma = disciplina.CdTurma,
                            NrEtapa = disciplina.NrEtapa,
                            CdDisciplina = disciplina.CdDisciplina
                        };
                    }

                    disciplinaModel.CdTurmaMatricula = disciplina.CdTurmaMatricula;
                    disciplinaModel.CdTurmaEtapa = disciplina.CdTurmaEtapa;
                    disciplinaModel.DsDisciplina = disciplina.DsDisciplina;
                    disciplinaModel.DsTurma = disciplina.DsTurma;
                    disciplinaModel.DsPercentualFrequencia = disciplina.DsPercentualFrequencia;
                    disciplinaModel.DsFalta = disciplina.DsFalta;
                    disciplinaModel.DsSituacao = disciplina.DsSituacao;
                    disciplinaModel.SnDisciplinaForaTurmaMatricula = disciplina.SnDisciplinaForaTurmaMatricula;
                    disciplinaModel.SnAtivo = disciplina.SnAtivo;
                    // These release dates and exam fields drive the display decision in
                    // ControlarExibicaoDaSituacaoEFrequenciaDaDisciplina.
                    disciplinaModel.DtLiberacaoMp = disciplina.DtLiberacaoMp;
                    disciplinaModel.DtLiberacaoExameFinal = disciplina.DtLiberacaoExameFinal;
                    disciplinaModel.SnSituacaoExame = disciplina.SnSituacaoExame;
                    disciplinaModel.SnFaltouExame = disciplina.SnFaltouExame;
                    disciplinaModel.VlExameFinal = disciplina.VlExameFinal;
                    disciplinaModel.DsSituacaoExame = disciplina.DsSituacaoExame;

                    tempRealm.Add(disciplinaModel);
                }
            });
        }
    }
}
