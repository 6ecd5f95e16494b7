/*
 * Builds a student's report-card data for each subject from the shared Realm store and from
 * injected repositories for tests, averages and descriptive reports, and writes server data back
 * into that store. CarregarDetalhes puts together up to three display groups for one subject.
 * Grades and averages inside those groups are shown or hidden by checking dtComparacao against
 * release dates stored on each record. CarregarDisciplinas and CarregarDisciplinaPorId read
 * subject rows, add an unread count, and switch on the final average and situation once their
 * release checks pass. Sincronizar upserts incoming rows, including their SnAtivo flag, which
 * every read here filters on.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Enums;
using Core.Helpers;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class DisciplinaBoletimServiceDatabase : IDisciplinaBoletimRepository
    {
        private readonly IProvaRepository _prova;
        private readonly IMediaRepository _media;
        private readonly IParecerDescritivoRepository _parecerDescritivo;

        public DisciplinaBoletimServiceDatabase(IProvaRepository prova, IMediaRepository media, IParecerDescritivoRepository parecerDescritivo)
        {
            _prova = prova;
            _media = media;
            _parecerDescritivo = parecerDescritivo;
        }

        /// <summary>
        /// Groups are always added in the same order: tests, then averages, then the descriptive
        /// report. A loader that returns null is skipped, so the result can be empty but is never
        /// null. The descriptive report takes no dtComparacao, so none of its records is hidden by
        /// date.
        /// </summary>
        public IList<BoletimListaGrupoDTO> CarregarDetalhes(int cdMatricula, int cdTurmaEtapa, int cdDisciplina, DateTimeOffset dtComparacao)
        {
            var list = new List<BoletimListaGrupoDTO>();

            var provas = CarregarDetalhesProvas(cdMatricula, cdTurmaEtapa, cdDisciplina, dtComparacao);

            if (provas != null)
            {
                list.Add(provas);
            }

            var medias = CarregarDetalhesMedias(cdMatricula, cdTurmaEtapa, cdDisciplina, dtComparacao);

            if (medias != null)
            {
                list.Add(medias);
            }

            var parecer = CarregarDetalhesParecer(cdMatricula, cdTurmaEtapa, cdDisciplina);

            if (parecer != null)
            {
                list.Add(parecer);
            }

            return list;
        }


        #region CarregarDetalhesProvas

        /// <summary>
        /// Returns null only when the test repository returns no records. Every test is added to
        /// the group, including one whose grade is hidden, so the row stays visible with
        /// EsconderNotaProva applied rather than being dropped.
        /// </summary>
        private BoletimListaGrupoDTO CarregarDetalhesProvas(int cdMatricula, int cdTurmaEtapa, int cdDisciplina, DateTimeOffset dtComparacao)
        {
            var entities = _prova.CarregarProvas(cdMatricula, cdTurmaEtapa, cdDisciplina);

            if (entities.Count == 0)
            {
                return null;
            }

            // The left title comes from the first test's stage description, and the Nota template
            // tags this as the test group.
            var boletimLista = new BoletimListaGrupoDTO
            {
                TituloEsquerda = entities.FirstOrDefault().DsEtapaDescricao,
                Template = TemplateBoletimGrupoEnum.Nota
            };

            foreach (var itemBoletim in entities)
            {
                var provaDTO = new ProvaDTO(itemBoletim);

                // Hiding changes only the DTO's grade display; the record itself is still added
                // below.
                if (VerificarSeDeveEsconderNotaProva(itemBoletim, dtComparacao))
                {
                    provaDTO.EsconderNotaProva();
                }

                boletimLista.Add(provaDTO);
            }

            if (boletimLista.Count == 0)
            {
                return null;
            }

            return boletimLista;
        }

        private bool VerificarSeDeveEsconderNotaProva(ProvaModel prova, DateTimeOffset dtComparacao)
        {
            var podeMostrarNotaProva = VerificarSePodeMostrarNotaProva(prova, dtComparacao);

            return !podeMostrarNotaProva;
        }

        /// <summary>
        /// A test grade is visible when SnLiberaNotasAposFimEtapa is false, or, when it is true,
        /// when dtComparacao passes the helper check against DtLiberacaoMp. Because of the
        /// short-circuit, the release date is read only for flagged tests. Example: flag true and
        /// the date check fails, so the method returns false and the grade is hidden.
        /// </summary>
        private bool VerificarSePodeMostrarNotaProva(ProvaModel prova, DateTimeOffset dtComparacao)
        {
            var deveLiberarNotaAposFimEtapa = VerificarSeDeveLiberarNotaAposFimEtapa(prova);

            return !deveLiberarNotaAposFimEtapa || DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, prova.DtLiberacaoMp);
        }

        private bool VerificarSeDeveLiberarNotaAposFimEtapa(ProvaModel prova)
        {
            return prova.SnLiberaNotasAposFimEtapa;
        }

        #endregion CarregarDetalhesProvas

        #region CarregarDetalhesMedias

        /// <summary>
        /// Unlike tests, averages that fail VerificarSePodeMostrarMedia are left out of the group
        /// entirely. The title still comes from the first repository record, even when that record
        /// is itself filtered out.
        /// </summary>
        private BoletimListaGrupoDTO CarregarDetalhesMedias(int cdMatricula, int cdTurmaEtapa, int cdDisciplina, DateTimeOffset dtComparacao)
        {
            var entities = _media.CarregarMedias(cdMatricula, cdTurmaEtapa, cdDisciplina);

            if (entities.Count == 0)
            {
                return null;
            }

            var boletimLista = new BoletimListaGrupoDTO
            {
                TituloEsquerda = entities.FirstOrDefault().DsTitulo,
                Template = TemplateBoletimGrupoEnum.NotaAuxiliar
            };

            foreach (var itemBoletim in entities)
            {
                if (VerificarSePodeMostrarMedia(itemBoletim, dtComparacao))
                {
                    boletimLista.Add(itemBoletim);
                }
            }

            // Reached when records existed but every one was filtered out. Returning null makes
            // CarregarDetalhes omit the group instead of showing an empty one.
            if (boletimLista.Count == 0)
            {
                return null;
            }

            return boletimLista;
        }

        /// <summary>
        /// A null VlNota hides the average whatever its release dates are; the date rules run only
        /// for averages that have a value.
        /// </summary>
        private bool VerificarSePodeMostrarMedia(MediaModel media, DateTimeOffset dtComparacao)
        {
            var mediaTemValorInvalido = VerificarSeMediaTemValorInvalido(media.VlNota);

            if (mediaTemValorInvalido)
            {
                return false;
            }

            var mediaEhValida = VerificarSePodeMostrarMediaValida(media, dtComparacao);

            return mediaEhValida;
        }

        private bool VerificarSeMediaTemValorInvalido(double? vlNota)
        {
            return vlNota is null;
        }

        /// <summary>
        /// The rules are keyed on NrEtapa and DsCampo. For stage -3, vl_media_anual and
        /// vl_media_final depend on DtLiberacaoMp, vl_exame_final depends on DtLiberacaoExameFinal,
        /// and any other field is hidden. For stages 1 to 4, vl_media_etapa is shown if any of the
        /// Np, Re or Mp checks passes, vl_exame needs Re or Mp, and vl_nota or vl_ajuste needs Mp.
        /// Every other stage number or field name returns false. Example: stage 2, field vl_exame,
        /// Re check fails, Mp check passes, so the average is shown.
        /// </summary>
        private bool VerificarSePodeMostrarMediaValida(MediaModel media, DateTimeOffset dtComparacao)
        {
            if (VerificarSeEhEtapaGeral(media.NrEtapa))
            {
                if (VerificarSeCampoEhMediaAnualOuFinal(media.DsCampo))
                {
                    if (DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, media.DtLiberacaoMp))
                    {
                        return true;
                    }

                    return false;
                }

                if (VerificarSeCampoEhExameFinal(media.DsCampo))
                {
                    if (DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, media.DtLiberacaoExameFinal))
                    {
                        return true;
                    }

                    return false;
                }

                return false;
            }

            if (VerificarSeEhEtapasDe1a4(media.NrEtapa))
            {
                if (VerificarSeCampoEhMediaEtapa(media.DsCampo))
                {
                    // These checks are alternatives: the first release date that passes is enough,
                    // so their order does not change the result.
                    if (DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, media.DtLiberacaoNp))
                    {
                        return true;
                    }

                    if (DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, media.DtLiberacaoRe))
                    {
                        return true;
                    }

                    if (DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, media.DtLiberacaoMp))
                    {
                        return true;
                    }

                    return false;
                }

                if (VerificarSeCampoEhExame(media.DsCampo))
                {
                    if (DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, media.DtLiberacaoRe))
                    {
                        return true;
                    }

                    if (DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, media.DtLiberacaoMp))
                    {
                        return true;
                    }

                    return false;
                }

                if (VerificarSeCampoEhNotaOuAjuste(media.DsCampo))
                {
                    if (DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, media.DtLiberacaoMp))
                    {
                        return true;
                    }

                    return false;
                }

                return false;
            }

            // Any stage that is neither -3 nor 1 to 4 (for example 0 or 5) never shows an average.
            return false;
        }

        private bool VerificarSeEhEtapaGeral(int nrEtapa)
        {
            return nrEtapa.Equals(-3);
        }

        /// <summary>
        /// String.Equals here is an ordinal, case-sensitive comparison, so the stored field names
        /// must match exactly. A null DsCampo throws NullReferenceException when this instance call
        /// is made.
        /// </summary>
        private bool VerificarSeCampoEhMediaAnualOuFinal(string dsCampo)
        {
            return dsCampo.Equals("vl_media_anual") || dsCampo.Equals("vl_media_final");
        }

        private bool VerificarSeCampoEhExameFinal(string dsCampo)
        {
            return dsCampo.Equals("vl_exame_final");
        }

        private bool VerificarSeEhEtapasDe1a4(int nrEtapa)
        {
            // Enumerable.Range(1, 4) yields 1, 2, 3 and 4, so only those four stage numbers take
            // this branch.
            return Enumerable.Range(1, 4).Contains(nrEtapa);
        }

        private bool VerificarSeCampoEhMediaEtapa(string dsCampo)
        {
            return dsCampo.Equals("vl_media_etapa");
        }

        private bool VerificarSeCampoEhExame(string dsCampo)
        {
            return dsCampo.Equals("vl_exame");
        }

        private bool VerificarSeCampoEhNotaOuAjuste(string dsCampo)
        {
            return dsCampo.Equals("vl_nota") || dsCampo.Equals("vl_ajuste");
        }

        #endregion CarregarDetalhesMedias

        #region CarregarDetalhesParecer

        /// <summary>
        /// No release-date filtering is applied: every record from the repository is added. The
        /// method returns null only when the repository returns none.
        /// </summary>
        public BoletimListaGrupoDTO CarregarDetalhesParecer(int cdMatricula, int cdTurmaEtapa, int cdDisciplina)
        {
            var entities = _parecerDescritivo.CarregarParecer(cdMatricula, cdTurmaEtapa, cdDisciplina);

            if (entities.Count == 0)
            {
                return null;
            }

            var boletimLista = new BoletimListaGrupoDTO
            {
                TituloEsquerda = entities.FirstOrDefault().DsTitulo,
                Template = TemplateBoletimGrupoEnum.NotaParecer
            };

            foreach (var itemBoletim in entities)
            {
                boletimLista.Add(itemBoletim);
            }

            return boletimLista;
        }

        #endregion CarregarDetalhesParecer

        #region CarregarDisciplinaPorId

        /// <summary>
        /// Takes the first active row that matches enrollment, class stage and subject, and returns
        /// null if there is none. SnLido is true only when the test repository reports zero unread
        /// items. The average is switched on before the situation, so both are based on the same
        /// stored row and dtComparacao.
        /// </summary>
        public DisciplinaBoletimDTO CarregarDisciplinaPorId(int cdMatricula, int cdTurmaEtapa, int cdDisciplina, DateTimeOffset dtComparacao)
        {
            var disciplinaBoletim = RealmPlugin.Instance.GetRealm().All<DisciplinaBoletimModel>()
                .Where(d => d.CdMatricula == cdMatricula)
                .Where(d => d.CdTurmaEtapa == cdTurmaEtapa)
                .Where(d => d.CdDisciplina == cdDisciplina)
                .Where(d => d.SnAtivo == true)
                .FirstOrDefault();

            if (disciplinaBoletim is null)
            {
                return null;
            }

            var nrNaoLido = _prova.CarregarTotalNaoLido(cdMatricula, cdTurmaEtapa, cdDisciplina);
            var disciplina = new DisciplinaBoletimDTO(disciplinaBoletim);
            disciplina.NrNaoLido = nrNaoLido;
            disciplina.SnLido = nrNaoLido == 0;

            ControlarExibicaoDaMediaDaDisciplina(disciplinaBoletim, dtComparacao, disciplina);
            ControlarExibicaoDaSituacaoDaDisciplina(disciplinaBoletim, dtComparacao, disciplina);

            return disciplina;
        }

        #endregion CarregarDisciplinaPorId

        #region CarregarDisciplinas

        /// <summary>
        /// Rows are filtered by stage number and class enrollment, then sorted by subject name.
        /// Each row's unread count uses that row's own CdTurmaEtapa and CdDisciplina, which makes
        /// one repository call per subject.
        /// </summary>
        public IList<DisciplinaBoletimDTO> CarregarDisciplinas(int cdMatricula, int nrEtapa, int cdTurmaMatricula, DateTimeOffset dtComparacao)
        {
            var disciplinasDTO = new List<DisciplinaBoletimDTO>();

            var disciplinas = RealmPlugin.Instance.GetRealm().All<DisciplinaBoletimModel>()
                .Where(d => d.CdMatricula == cdMatricula)
                .Where(d => d.NrEtapa == nrEtapa)
                .Where(d => d.CdTurmaMatricula == cdTurmaMatricula)
                .Where(d => d.SnAtivo == true)
                .OrderBy(d => d.DsDisciplina).ToList();

            foreach (var disciplina in disciplinas)
            {
                var nrNaoLido = _prova.CarregarTotalNaoLido(cdMatricula, disciplina.CdTurmaEtapa, disciplina.CdDisciplina);
                var disciplinaBoletim = new DisciplinaBoletimDTO(disciplina);
                disciplinaBoletim.NrNaoLido = nrNaoLido;
                disciplinaBoletim.SnLido = nrNaoLido == 0;

                ControlarExibicaoDaMediaDaDisciplina(disciplina, dtComparacao, disciplinaBoletim);
                ControlarExibicaoDaSituacaoDaDisciplina(disciplina, dtComparacao, disciplinaBoletim);

                disciplinasDTO.Add(disciplinaBoletim);
            }

            return disciplinasDTO;
        }

        /// <summary>
        /// This only ever switches display on. Stage -3 reveals the final average and stages 1 to 4
        /// reveal the grade, in both cases only after the DtLiberacaoMp check passes. Other stages
        /// leave the DTO unchanged.
        /// </summary>
        private void ControlarExibicaoDaMediaDaDisciplina(DisciplinaBoletimModel disciplinaBoletim, DateTimeOffset dtComparacao, DisciplinaBoletimDTO disciplinaBoletimDTO)
        {
            if (VerificarSeEhEtapaGeral(disciplinaBoletim.NrEtapa) && DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, disciplinaBoletim.DtLiberacaoMp))
            {
                disciplinaBoletimDTO.MostrarVlMediaFinal();
            }

            if (VerificarSeEhEtapasDe1a4(disciplinaBoletim.NrEtapa) && DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, disciplinaBoletim.DtLiberacaoMp))
            {
                disciplinaBoletimDTO.MostrarVlNota();
            }
        }

        /// <summary>
        /// The situation is considered only for stage -3 rows that pass the DtLiberacaoMp check. A
        /// row tied to an exam shows the in-exam situation until the DtLiberacaoExameFinal check
        /// passes, and the row's own situation after that. A row with no exam shows its own
        /// situation straight away. Rows for stages 1 to 4 never have a situation switched on here.
        /// </summary>
        private void ControlarExibicaoDaSituacaoDaDisciplina(DisciplinaBoletimModel disciplinaBoletim, DateTimeOffset dtComparacao, DisciplinaBoletimDTO disciplinaBoletimDTO)
        {
            if (VerificarSeEhEtapaGeral(disciplinaBoletim.NrEtapa) && DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, disciplinaBoletim.DtLiberacaoMp))
            {
                if (VerificarSeSituacaoEhExameOuPossuiNotaDeExameOuFalta(disciplinaBoletim))
                {
                    if (DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, disciplinaBoletim.DtLiberacaoExameFinal))
                    {
                        disciplinaBoletimDTO.MostrarSituacaoDaFicha();
                        return;
                    }

                    disciplinaBoletimDTO.MostrarSituacaoEmExame();
                    return;
                }

                disciplinaBoletimDTO.MostrarSituacaoDaFicha();
            }
        }

        /// <summary>
        /// Any one of three conditions is enough: the row is in exam situation, the student missed
        /// the exam, or a final exam grade exists.
        /// </summary>
        private bool VerificarSeSituacaoEhExameOuPossuiNotaDeExameOuFalta(DisciplinaBoletimModel disciplinaBoletim)
        {
            if (disciplinaBoletim.SnSituacaoExame)
            {
                return true;
            }
            if (disciplinaBoletim.SnFaltouExame)
            {
                return true;
            }
            if (disciplinaBoletim.VlExameFinal != null)
            {
                return true;
            }

            return false;
        }

        #endregion CarregarDisciplinas

        #region Sincronizar

        /// <summary>
        /// The whole list is written in one Realm write transaction. Rows are matched on
        /// enrollment, class, stage number and subject, which is a different key from the
        /// CdTurmaEtapa used by the reads. A matching row is updated in place; otherwise a new one
        /// is created with those four key fields. Stored rows that are not in the input are left
        /// unchanged, so removing a row from view depends on the server sending SnAtivo false.
        /// </summary>
        public async Task Sincronizar(IList<DisciplinaBoletim> disciplinaBoletins)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach (var disciplina in disciplinaBoletins)
                {
                    var disciplinaBoletim = tempRealm.All<DisciplinaBoletimModel>()
                        .Where(d => d.CdMatricula == disciplina.CdMatricula)
                        .Where(d => d.CdTurma == disciplina.CdTurma)
                        .Where(d => d.NrEtapa == disciplina.NrEtapa)
                        .Where(d => d.CdDisciplina == disciplina.CdDisciplina)
                        .FirstOrDefault();

                    if (disciplinaBoletim is null)
                    {
                        disciplinaBoletim = new DisciplinaBoletimModel();
                        disciplinaBoletim.CdMatricula = disciplina.CdMatricula;
                        disciplinaBoletim.CdTurma = disciplina.CdTurma;
                        disciplinaBoletim.NrEtapa = disciplina.NrEtapa;
                        disciplinaBoletim.CdDisciplina = disciplina.CdDisciplina;
                    }

                    // All non-key fields are overwritten from the incoming item, including null
                    // values and SnAtivo.
                    disciplinaBoletim.CdTurmaMatricula = disciplina.CdTurmaMatricula;
                    disciplinaBoletim.CdTurmaEtapa = disciplina.CdTurmaEtapa;
                    disciplinaBoletim.DsDisciplina = disciplina.DsDisciplina;
                    disciplinaBoletim.DsTurma = disciplina.DsTurma;
                    disciplinaBoletim.VlNota = disciplina.VlNota;
                    disciplinaBoletim.DsSituacao = disciplina.DsSituacao;
                    disciplinaBoletim.DsSituacaoCor = disciplina.DsSituacaoCor;
                    disciplinaBoletim.SnDisciplinaForaTurmaMatricula = disciplina.SnDisciplinaForaTurmaMatricula;
                    disciplinaBoletim.SnAtivo = disciplina.SnAtivo;
                    disciplinaBoletim.DtLiberacaoMp = disciplina.DtLiberacaoMp;
                    disciplinaBoletim.DtLiberacaoExameFinal = disciplina.DtLiberacaoExameFinal;
                    disciplinaBoletim.SnSituacaoExame = disciplina.SnSituacaoExame;
                    disciplinaBoletim.VlExameFinal = disciplina.VlExameFinal;
                    disciplinaBoletim.VlMediaFinal = disciplina.VlMediaFinal;
                    disciplinaBoletim.SnFaltouExame = disciplina.SnFaltouExame;
                    disciplinaBoletim.DsSituacaoExame = disciplina.DsSituacaoExame;
                    disciplinaBoletim.DsSituacaoCorExame = disciplina.DsSituacaoCorExame;

                    // A new object is inserted here. A row found by the query is already managed
                    // by this realm, so the assignments above are written as part of the
                    // transaction.
                    tempRealm.Add(disciplinaBoletim, update: false);
                }
            });
        }

        #endregion Sincronizar

    }
}
