/*
 * Lists the institution's courses and taps three of them: only one address reaches the launcher,
 * and the screen stays on the course list. A link missing its scheme opens nothing.
 */
using System.Linq;
using Core.ViewModels;
using Xunit;

namespace Core.Tests.Jobs
{
    public class CursoTests
    {
        [Fact]
        public void CursosDaInstituicaoAbremOLinkPeloLauncherESemLinkNada()
        {
            var telefone = Aplicativo.Logado();
            telefone.AbrirMenu("MENU-CURSO");
            var cursos = telefone.ViewModel<CursoViewModel>();
            Assert.Equal(new[] { "Ensino Fundamental I", "Ensino Fundamental II", "Ensino Médio", "Oficina de Teatro", "Robótica Educacional" },
                cursos.Cursos.Select(c => c.DsCurso));

            telefone.Tocar(cursos.SelecionaItemCommand, cursos.Cursos.Single(c => c.DsCurso == "Ensino Médio"));
            telefone.Tocar(cursos.SelecionaItemCommand, cursos.Cursos.Single(c => c.DsCurso == "Oficina de Teatro"));
            // A link typed without its scheme ("www.…") is not an address the launcher can open.
            telefone.Tocar(cursos.SelecionaItemCommand, cursos.Cursos.Single(c => c.DsCurso == "Robótica Educacional"));

            // LinksAbertos records what the launcher was asked to open; exactly one link is
            // expected from the three taps.
            Assert.Equal(new[] { Servidor.Url + "/pagina/curso/12" }, telefone.LinksAbertos.Select(l => l.OriginalString));
            Assert.Equal("page: Cursos [CursoView]", telefone.Tela);
        }
    }
}
