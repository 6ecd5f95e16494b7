/*
 * Lists notification types and lets the user switch each one on or off. Init loads the types into
 * Dados. Tapping an item flips its Ativo flag in memory; the tap is ignored when no item is passed
 * or while IsBusy is set.
 */
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Core.ViewModels
{
	public class ConfiguracaoNotificacaoViewModel : BaseViewModel
	{
		#region Fields

		private readonly INotificacaoTipoRepository _notificacaoTipo;

		#endregion

		#region Properties

		private ObservableCollection<NotificacaoTipoModel> _dados;
		public ObservableCollection<NotificacaoTipoModel> Dados
		{
			get => _dados;
			set
			{
				if (Equals(_dados, value))
					return;
				_dados = value;
				OnPropertyChanged(nameof(Dados));
			}
		}
		/// <summary>
		/// Both commands are built anew on every property read. Each receives the tapped
		/// NotificacaoTipoModel as its parameter.
		/// </summary>
		public Command SelecionaItemCommand => new Command<NotificacaoTipoModel>(notificacaoTipo => SelecionaItem(notificacaoTipo));
		public Command SelecionaToggleCommand => new Command<NotificacaoTipoModel>(notificacaoTipo => SelecionaToggle(notificacaoTipo));

		#endregion

		#region Constructors

		public ConfiguracaoNotificacaoViewModel(INotificacaoTipoRepository notificacaoTipo) =>
			_notificacaoTipo = notificacaoTipo;

		#endregion

		#region Methods
		/// <summary>
		/// Each run replaces the whole collection, so the bound list gets a new instance rather
		/// than item changes.
		/// </summary>
		public override void Init() =>
			Dados = new ObservableCollection<NotificacaoTipoModel>(_notificacaoTipo.CarregaDados());

		private void SelecionaItem(NotificacaoTipoModel notificacaoTipo)
		{
			if (notificacaoTipo == null)
				return;

			if (IsBusy)
				return;

			// Only the model's flag changes here; nothing in this class saves it.
			notificacaoTipo.Ativo = !notificacaoTipo.Ativo;
		}

		private void SelecionaToggle(NotificacaoTipoModel notificacaoTipo)
		{
			if (notificacaoTipo == null)
				return;

			if (IsBusy)
				return;

			try
			{
				IsBusy = true;
			}
			catch (Exception ex)
			{
				AnalyticsPlugin.Instance.TrackError(ex);
			}
			finally
			{
				IsBusy = false;
			}
		}
		#endregion
	}
}
