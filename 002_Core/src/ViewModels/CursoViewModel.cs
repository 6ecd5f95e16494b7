/*
 * Lists courses and opens a tapped course's link through Launcher. With no selected profile, it
 * loads every course; otherwise it loads those of the selected person's client. Reload clears the
 * same collection and loads it again.
 */
using Core.Interfaces;
using Core.Models;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Core.ViewModels
{
	public class CursoViewModel : BaseViewModel
	{
		#region Fields

		private readonly ICursoRepository _curso;
		private readonly IConfiguracaoRepository _configuracao;
		private readonly IClienteRepository _cliente;

		#endregion

		#region Properties

		private ObservableCollection<CursoModel> _cursos;
		public ObservableCollection<CursoModel> Cursos
		{
			get => _cursos;
			set
			{
				if (Equals(_cursos, value))
					return;
				_cursos = value;
				OnPropertyChanged(nameof(Cursos));
			}
		}

		public Command SelecionaItemCommand => new Command<CursoModel>(async curso => await SelecionaItem(curso));
		#endregion

		#region Constructors

		public CursoViewModel(
					ICursoRepository curso,
					IConfiguracaoRepository configuracao,
					IClienteRepository cliente)
		{
			_curso = curso;
			_configuracao = configuracao;
			_cliente = cliente;
			Cursos = new ObservableCollection<CursoModel>();
		}

		#endregion

		#region Methods
		public override void Init() => CarregarDados();

		public override void Reload()
		{
			Cursos.Clear();
			CarregarDados();
		}

		private void CarregarDados()
		{
			ConfiguracaoModel configuracao = _configuracao.Carregar();

			if (configuracao == null)
				return;

			System.Collections.Generic.IList<CursoModel> cursos = null;

			if (configuracao.ObjPerfilSelecionado == null)
				cursos = _curso.CarregarCursos();
			else
				cursos = _curso.CarregarCursosCliente(_configuracao.Carregar().ObjPerfilSelecionado.ObjPessoa.ObjCliente);

			// A null result leaves the list as it was, which is empty after the constructor or
			// after Reload's Clear.
			if (cursos == null)
				return;

			foreach (CursoModel curso in cursos)
				Cursos.Add(curso);
		}

		private async Task SelecionaItem(CursoModel cursoModel)
		{
			// Courses without a link, or whose link is not an absolute address, do nothing when
			// tapped.
			if (string.IsNullOrEmpty(cursoModel.DsLinkCurso))
				return;

			if (!System.Uri.TryCreate(cursoModel.DsLinkCurso, System.UriKind.Absolute, out System.Uri uri))
				return;

			// The boolean result of TryOpenAsync is not used, so a link that nothing can open
			// gives the user no feedback.
			await Launcher.TryOpenAsync(uri);
		}
		#endregion
	}
}
