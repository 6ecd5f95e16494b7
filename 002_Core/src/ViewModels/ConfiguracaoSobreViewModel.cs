using Acr.UserDialogs;
using Core.Enums;
using Core.Interfaces;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Core.ViewModels
{
	public class ConfiguracaoSobreViewModel : BaseViewModel
	{
		#region Fields

		private readonly IParametroAppRepository _parametroApp;
		private readonly ILojaApp _lojaApp;

		#endregion

		#region Properties
		private string _nome;
		public string Nome
		{
			get => _nome;
			set
			{
				if (string.Equals(_nome, value, StringComparison.Ordinal))
					return;
				_nome = value;
				OnPropertyChanged(nameof(Nome));
			}
		}

		private string _descricao;
		public string Descricao
		{
			get => _descricao;
			set
			{
				if (string.Equals(_descricao, value, StringComparison.Ordinal))
					return;
				_descricao = value;
				OnPropertyChanged(nameof(Descricao));
			}
		}

		private string _logo;
		public string Logo
		{
			get => _logo;
			set
			{
				if (string.Equals(_logo, value, StringComparison.Ordinal))
					return;
				_logo = value;
				OnPropertyChanged(nameof(Logo));
			}
		}

		private string _versao;
		public string Versao
		{
			get => _versao;
			set
			{
				if (string.Equals(_versao, value, StringComparison.Ordinal))
					return;
				_versao = value;
				OnPropertyChanged(nameof(Versao));
			}
		}

		private string _descricaoVersao;
		public string DescricaoVersao
		{
			get => _descricaoVersao;
			set
			{
				if (string.Equals(_descricaoVersao, value, StringComparison.Ordinal))
					return;
				_descricaoVersao = value;
				OnPropertyChanged(nameof(DescricaoVersao));
			}
		}

		/// <summary>
		/// The only code that sets this is VerificarVersaoApp, and it only ever sets it to true. It
		/// stays false when the app is up to date.
		/// </summary>
		private bool _snNovaVersao;
		public bool SnNovaVersao
		{
			get => _snNovaVersao;
			set
			{
				if (_snNovaVersao == value)
					return;
				_snNovaVersao = value;
				OnPropertyChanged(nameof(SnNovaVersao));
			}
		}

		private ICommand _abrirLojaCommand;
		public ICommand AbrirLojaCommand
		{
			get => _abrirLojaCommand;
			private set
			{
				if (Equals(_abrirLojaCommand, value))
					return;
				_abrirLojaCommand = value;
				OnPropertyChanged(nameof(AbrirLojaCommand));
			}
		}

		#endregion

		#region Constructors

		public ConfiguracaoSobreViewModel(
			IParametroAppRepository parametroApp,
			ILojaApp lojaApp)
		{
			_parametroApp = parametroApp;
			_lojaApp = lojaApp;
			AbrirLojaCommand = new Command(async () => await AbrirLoja());
		}

		#endregion

		#region Methods

		/// <summary>
		/// These texts are fixed literals; only the version status comes from a repository.
		/// </summary>
		public override void Init()
		{
			Nome = "Talvaren";
			Descricao = "© 2017 Galdalor - Todos os direitos reservados";
			Logo = "logo_talvaren.png";
			Versao = "v3.91";
			VerificarVersaoApp();
		}

		private void VerificarVersaoApp()
		{
			VersaoAppEnum versaoApp = _parametroApp.VerificarVersaoApp();
			// When the app is up to date, the description is blanked and SnNovaVersao is left as
			// it was.
			if (versaoApp == VersaoAppEnum.Atualizado)
			{
				DescricaoVersao = string.Empty;
				return;
			}
			SnNovaVersao = true;
			// Each warning text belongs to exactly one enum value. Any other non-current value
			// sets the flag but keeps whatever description was already there.
			if (versaoApp == VersaoAppEnum.NovaVersaoDisponivel)
				DescricaoVersao = "Uma nova versão do app está disponível. Baixe agora!";
			if (versaoApp == VersaoAppEnum.VersaoObsoleta)
				DescricaoVersao = "A versão do seu app é muito antiga e isso pode causar alguns problemas. Baixe já a nova versão!";
		}

		private async Task AbrirLoja() => await _lojaApp.Abrir();

		#endregion
	}
}
