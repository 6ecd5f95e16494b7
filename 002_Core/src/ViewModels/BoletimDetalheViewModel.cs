/*
 * Shows one test result and marks it as read. Init chooses how to load it from the navigation
 * parameters, and the loader fetches the ProvaDTO against the last sync date. MarcarLido then
 * records the read and sets static flags that the report card and list screens check when they
 * appear again. Nothing loads when the configuration has no last sync date.
 */
using Core.DTOs;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using System;
using System.Collections.Generic;

namespace Core.ViewModels
{
    public class BoletimDetalheViewModel : BaseViewModel
    {
        public const string CD_FI_PROVA = "cd_fi_prova";
        public const string CD_PROVA = "cd_prova";
        public const string CD_MATRICULA = "cd_matricula";

        private readonly IProvaRepository _prova;
        private readonly IConfiguracaoRepository _configuracao;

        private ProvaDTO _provaDTO;

        public ProvaDTO Prova
        {
            get => _provaDTO;
            private set { if (Equals(_provaDTO, value)) { return; } _provaDTO = value; OnPropertyChanged(Helpers.MemberName.Of(() => Prova)); }
        }

        public BoletimDetalheViewModel(IProvaRepository prova, IConfiguracaoRepository configuracao)
        {
            _prova = prova;
            _configuracao = configuracao;
        }

        public override void Init(Dictionary<string, string> parametros)
        {
            var dtUltimaSincronizacao = _configuracao.Carregar()?.DtUltimaSincronizacao;
            // cd_matricula together with cd_prova takes priority; cd_fi_prova is used only when
            // either of those is absent. Convert.ToInt32 throws on non-numeric text.
            if (parametros.ContainsKey(CD_MATRICULA) &&
                parametros.ContainsKey(CD_PROVA))
            {
                var cdMatricula = Convert.ToInt32(parametros[CD_MATRICULA]);
                var cdProva = Convert.ToInt32(parametros[CD_PROVA]);
                CarregarPorCdProva(cdMatricula, cdProva, dtUltimaSincronizacao);
            }
            else if (parametros.ContainsKey(CD_FI_PROVA))
            {
                var cdFiProva = Convert.ToInt32(parametros[CD_FI_PROVA]);
                CarregarPorCdFiProva(cdFiProva, dtUltimaSincronizacao);
            }
        }

        private void CarregarPorCdFiProva(int? cdFiProva, DateTimeOffset? dtUltimaSincronizacao)
        {
            if (!cdFiProva.HasValue)
            {
                return;
            }

            if (!dtUltimaSincronizacao.HasValue)
            {
                return;
            }

            Prova = _prova.CarregarPorFiProva(cdFiProva.Value, dtUltimaSincronizacao.Value);
            MarcarLido();
        }

        private void CarregarPorCdProva(int? cdMatricula, int? cdProva, DateTimeOffset? dtUltimaSincronizacao)
        {
            if (!cdMatricula.HasValue)
            {
                return;
            }

            if (!cdProva.HasValue)
            {
                return;
            }

            if (!dtUltimaSincronizacao.HasValue)
            {
                return;
            }

            Prova = _prova.CarregarPorId(cdMatricula.Value, cdProva.Value, dtUltimaSincronizacao.Value);
            MarcarLido();
        }

        /// <summary>
        /// Runs only after Prova is assigned, because it reads it. An unread result is marked in
        /// the repository. Its discipline and stage ids are then stored for
        /// BoletimViewModel.OnAppearing to refresh that one row, and the list screen is told to
        /// reload.
        /// </summary>
        private void MarcarLido()
        {
            if (Prova == null)
            {
                return;
            }

            // An already-read result changes nothing, so opening it again does not set the refresh
            // flags.
            if (Prova.SnLido)
            {
                return;
            }

            _prova.MarcarLido(Prova.CdMatricula, Prova.CdProva);
            BoletimViewModel.IdDisciplinaAtualizar = Prova.CdDisciplina;
            BoletimViewModel.IdTurmaEtapaAtualizar = Prova.CdTurmaEtapa;
            BoletimListaViewModel.SnRecarregarDados = true;
        }
    }
}
