/*
 * Lists the conversation chats of the selected profile and opens the detail screen for a tapped
 * chat. CarregarDados reads the configuration and appends the chats of its responsible and person
 * to Recados; Reload clears the list first so entries are not duplicated. Selecting a chat passes
 * its code under "cd_recado_chat", the key RecadoDetalheViewModel.Init reads, with DsPessoa as the
 * page title.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Core.Interfaces;
using Core.Models;
using System.Collections.Generic;
using Core.Plugins;
using System.Net.Http;
using Core.DTOs.Api;
using Newtonsoft.Json;

namespace Core.ViewModels
{
	public class RecadoViewModel : BaseViewModel
	{
		private readonly INavigationRepository _navigation;
		private readonly IRecadoChatRepository _recadoChat;
		private readonly IConfiguracaoRepository _configuracao;
		
		private ObservableCollection<RecadoChatModel> _Recados;
		public ObservableCollection<RecadoChatModel> Recados
		{
			get => _Recados;
			set 
			{ 				
				if (Equals(Recados, value)) { return; }
				_Recados = value;
				OnPropertyChanged(nameof(Recados));
			}
		}
		
		private Command _SelecionaItemCommand;
		public Command SelecionaItemCommand
		{
			get => _SelecionaItemCommand;
			private set
			{
				if (Equals(_SelecionaItemCommand, value)) { return; }
				_SelecionaItemCommand = value;
				OnPropertyChanged(nameof(SelecionaItemCommand));
			}
		}
		
		public RecadoViewModel(INavigationRepository navigation,
							   IRecadoChatRepository recadoChat,
							   IConfiguracaoRepository configuracao)
		{
			_navigation = navigation;
			_recadoChat = recadoChat;
			_configuracao = configuracao;

			SelecionaItemCommand = new Command<RecadoChatModel>(async (obj) => await SelecionaItem(obj));

			// Created once here; CarregarDados only appends to it, so a bound view keeps the same
			// collection instance.
			Recados = new ObservableCollection<RecadoChatModel>();
		}

		public override void Init()
		{
			CarregarDados();
		}

		public override void Reload()
		{
			Recados.Clear();
			CarregarDados();
		}

		private void CarregarDados()
		{
			var configuracao = _configuracao.Carregar();
			// With no saved configuration the list stays empty.
			if(configuracao == null)
			{
				return;
			}

			var recados = _recadoChat.CarregarChats(configuracao.ObjPerfilSelecionado.ObjPessoa.CdResponsavel, configuracao.ObjPerfilSelecionado.ObjPessoa.CdPessoa);			
			foreach(var recadoChat in recados)
			{			
				Recados.Add(recadoChat);
			}
		}

		private async Task SelecionaItem(RecadoChatModel recadoChatModel)
		{
			var parametros = new Dictionary<string, string>();
			// This key must equal RecadoDetalheViewModel.CD_RECADO_CHAT for the detail screen to
			// load the chat.
			parametros.Add("cd_recado_chat", recadoChatModel.CdRecadoChat);			
			await _navigation.PushAsync<RecadoDetalheViewModel>(recadoChatModel.DsPessoa, parametros);
		}
	}		
}
