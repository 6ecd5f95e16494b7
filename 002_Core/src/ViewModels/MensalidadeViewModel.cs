/*
 * Lists the selected person's mensalidades as GrupoMensalidadeDTO groups and opens
 * MensalidadeDetalheViewModel for a tapped item. Init and Reload load through CarregarDados. It
 * returns without changes when there is no saved configuration or no person on the selected
 * profile.
 */
using Core.DTOs;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
namespace Core.ViewModels
{
    public class MensalidadeViewModel : BaseViewModel
    {
        private readonly INavigationRepository _navigation;
        private readonly IMensalidadeRepository _mensalidade;
        private readonly IConfiguracaoRepository _configuracao;
        private PessoaModel _pessoaModel;

        private ICommand selecionaItemCommand;
        public ICommand SelecionaItemCommand
        {
            get => selecionaItemCommand;
            private set
            {
                if (Equals(selecionaItemCommand, value))
                    return;

                selecionaItemCommand = value;
                OnPropertyChanged(() => SelecionaItemCommand);
            }
        }

        private ObservableCollection<GrupoMensalidadeDTO> mensalidades;
        public ObservableCollection<GrupoMensalidadeDTO> Mensalidades
        {
            get => mensalidades;
            set
            {
                if (Equals(Mensalidades, value))
                    return;

                mensalidades = value;
                OnPropertyChanged(() => Mensalidades);
            }
        }

        public MensalidadeViewModel(INavigationRepository navigation, IMensalidadeRepository mensalidade, IConfiguracaoRepository configuracao)
        {
            _navigation = navigation;
            _mensalidade = mensalidade;
            _configuracao = configuracao;

            // The tapped MensalidadeDTO arrives as the command parameter.
            SelecionaItemCommand = new Command<MensalidadeDTO>(async mensalidadeDTO => await SelecionaItem(mensalidadeDTO));
            Mensalidades = new ObservableCollection<GrupoMensalidadeDTO>();
        }

        public override void Init()
        {
            CarregarDados();
        }

        public override void Reload()
        {
            // Clearing first stops a reload from duplicating groups, because CarregarDados only
            // appends.
            Mensalidades.Clear();
            CarregarDados();
        }

        private void CarregarDados()
        {
            var config = _configuracao.Carregar();
            if (config is null)
                return;

            _pessoaModel = config.ObjPerfilSelecionado?.ObjPessoa;
            if (_pessoaModel is null)
                return;

            // When no sync time is stored, the current UTC time is passed instead.
            var mensalidades = _mensalidade.CarregarDados(_pessoaModel, config.DtUltimaSincronizacao ?? DateTimeOffset.UtcNow);
            foreach (var mensalidade in mensalidades)
                Mensalidades.Add(mensalidade);
        }

        private async System.Threading.Tasks.Task SelecionaItem(MensalidadeDTO mensalidadeDTO)
        {
            var param = new Dictionary<string, string>();
            // This key has the same value as MensalidadeDetalheViewModel.CD_MENSALIDADE, which
            // that page's Init requires; without it, the detail page loads nothing.
            param.Add("cd_mensalidade", mensalidadeDTO.CdMensalidade.ToString());

            // Only the in-memory DTO changes here. The stored flag is updated by the detail page's
            // Init through MarcarLido when the record was unread.
            mensalidadeDTO.SnLido = true;

            // The due date formatted by ToMesAno is passed as the first argument of PushAsync.
            await _navigation.PushAsync<MensalidadeDetalheViewModel>(mensalidadeDTO.DtVencimento.ToMesAno(), param);
        }
    }
}
