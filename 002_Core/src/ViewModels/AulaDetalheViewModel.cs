/*
 * Loads one lesson for a detail screen and records that it has been read. Init picks one of two
 * lookups. The first uses the enrollment and lesson codes, and the second the single cd_aula_aluno
 * code, each parsed from string parameters with Convert.ToInt32. The loaded model goes into Aula,
 * which raises PropertyChanged. MarcarLido then updates the repository and sets the static
 * AulaViewModel ids so the discipline list can refresh that one row.
 */
using System.Collections.Generic;
using Core.Interfaces;
using Core.Models;

namespace Core.ViewModels
{
    public class AulaDetalheViewModel : BaseViewModel
    {
        /// <summary>
        /// These are the parameter keys read by Init. AulaListaViewModel sends cd_matricula and
        /// cd_aula when a lesson is tapped.
        /// </summary>
        public const string CD_AULA_ALUNO = "cd_aula_aluno";
        public const string CD_AULA = "cd_aula";
        public const string CD_MATRICULA = "cd_matricula";

        private AulaModel aula;

        private readonly IAulaRepository _aula;

        public AulaModel Aula
        {
            get => aula;
            private set
            {
                // Skips the change notification when an equal value is assigned again.
                if (Equals(aula, value))
                {
                    return;
                }

                aula = value;
                OnPropertyChanged();
            }
        }

        public AulaDetalheViewModel(IAulaRepository aula)
        {
            _aula = aula;
        }

        public override void Init(Dictionary<string, string> parametros)
        {
            // The enrollment-plus-lesson pair wins, so when both it and cd_aula_aluno are present,
            // cd_aula_aluno is ignored. With neither present nothing loads and Aula stays null.
            if (parametros.ContainsKey(CD_MATRICULA) && parametros.ContainsKey(CD_AULA))
            {
                var cdMatricula = System.Convert.ToInt32(parametros[CD_MATRICULA]);
                var cdAula = System.Convert.ToInt32(parametros[CD_AULA]);
                CarregarPorCdAula(cdMatricula, cdAula);
                return;
            }

            if (parametros.ContainsKey(CD_AULA_ALUNO))
            {
                var cdAulaAluno = System.Convert.ToInt32(parametros[CD_AULA_ALUNO]);
                CarregarPorCdAulaAluno(cdAulaAluno);
            }
        }

        private void CarregarPorCdAulaAluno(int? cdAulaAluno)
        {
            if (cdAulaAluno == null)
            {
                return;
            }

            Aula = _aula.CarregarPorAulaAluno(cdAulaAluno.Value);
            MarcarLido();
        }

        private void CarregarPorCdAula(int? cdMatricula, int? cdAula)
        {
            if (cdMatricula == null)
            {
                return;
            }
            if (cdAula == null)
            {
                return;
            }

            Aula = _aula.CarregarPorId(cdMatricula.Value, cdAula.Value);
            MarcarLido();
        }

        /// <summary>
        /// Only an unread lesson reaches the repository. The static ids it sets stay set until
        /// AulaViewModel.OnAppearing consumes and clears them.
        /// </summary>
        private void MarcarLido()
        {
            if (Aula == null)
            {
                return;
            }

            if (Aula.SnLido)
            {
                return;
            }

            _aula.MarcarLido(Aula.CdMatricula, Aula.CdAula);
            AulaViewModel.IdTurmaEtapaAtualizar = Aula.CdTurmaEtapa;
            AulaViewModel.IdDisciplinaAtualizar = Aula.CdDisciplina;
        }
    }
}
