/*
 * Checks which DataTemplate each template selector returns, comparing the results by identity: the
 * same instance means two kinds of item share a cell layout, distinct instances mean different
 * layouts, and null means the item gets no template. Every call passes the same StackLayout as the
 * container, so only the item decides the result.
 */
using System.Linq;
using Core.DTOs;
using Core.Enums;
using Core.Models;
using Core.TemplateSelectors;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests.Converters
{
    /// <summary>The template selectors' rules: which items share a cell layout and which get none.</summary>
    public class TemplateSelectorsTests
    {
        /// <summary>
        /// Passed to SelectTemplate only as the container argument; its binding context plays no
        /// part in these rules.
        /// </summary>
        static readonly BindableObject Lista = new StackLayout { BindingContext = "pagina" };

        [Fact]
        public void Menu_escolhe_pelo_template_0_item_1_curso_2_customizado()
        {
            var seletor = new MenuTemplateSelector();
            var item = seletor.SelectTemplate(new MenuDTO { Template = 0 }, Lista);
            var curso = seletor.SelectTemplate(new MenuDTO { Template = 1 }, Lista);
            var customizado = seletor.SelectTemplate(new MenuDTO { Template = 2 }, Lista);

            Assert.NotNull(item);
            // Templates 0, 1 and 2 must give three different instances, and an unknown 3 gives
            // null.
            Assert.Equal(3, new[] { item, curso, customizado }.Distinct().Count());
            Assert.Null(seletor.SelectTemplate(new MenuDTO { Template = 3 }, Lista));
        }

        [Fact]
        public void Grupo_do_boletim_escolhe_pelo_template_do_grupo_ou_pelo_tipo_do_item()
        {
            var seletor = new BoletimGrupoTemplateSelector();
            var auxiliar = seletor.SelectTemplate(new BoletimListaGrupoDTO { Template = TemplateBoletimGrupoEnum.NotaAuxiliar }, Lista);

            // A media item without a group uses the same cell as a group marked NotaAuxiliar.
            Assert.Same(auxiliar, seletor.SelectTemplate(new BoletimMediaDTO(), Lista));
            Assert.NotSame(auxiliar, seletor.SelectTemplate(new BoletimListaGrupoDTO { Template = TemplateBoletimGrupoEnum.Nota }, Lista));
            // A parecer item and a group marked NotaParecer share one cell.
            Assert.Same(seletor.SelectTemplate(new BoletimParecerDTO(), Lista),
                seletor.SelectTemplate(new BoletimListaGrupoDTO { Template = TemplateBoletimGrupoEnum.NotaParecer }, Lista));
        }

        [Fact]
        public void Aula_e_aba_do_boletim_usam_uma_celula_para_todo_item()
        {
            var aula = new AulaTemplateSelector();
            var boletim = new BoletimAbaTemplateSelector();
            // Any item, even null, gets the one shared cell.
            Assert.Same(aula.SelectTemplate(new object(), Lista), aula.SelectTemplate(null, Lista));
            Assert.Same(boletim.SelectTemplate(new object(), Lista), boletim.SelectTemplate(null, Lista));
        }

        [Fact]
        public void Recado_enviado_vence_a_confirmacao_e_o_resto_e_recebido()
        {
            foreach (var seletor in new DataTemplateSelector[] { new RecadoDetalheTemplateSelector(), new RecadoDetalheInfoTemplateSelector() })
            {
                // NrTipo 1 is sent even when confirmation is requested; the confirmation flag only
                // changes the cell for NrTipo 2.
                var enviado = seletor.SelectTemplate(new RecadoMensagemModel { NrTipo = 1, SnSolicitaConfirmacao = true }, Lista);
                var confirmacao = seletor.SelectTemplate(new RecadoMensagemModel { NrTipo = 2, SnSolicitaConfirmacao = true }, Lista);
                var recebido = seletor.SelectTemplate(new RecadoMensagemModel { NrTipo = 2 }, Lista);

                Assert.Equal(3, new[] { enviado, confirmacao, recebido }.Distinct().Count());
                // Anything that is not a RecadoMensagemModel gets no template, checked for both
                // selectors in the loop.
                Assert.Null(seletor.SelectTemplate("outro", Lista));
            }
        }
    }
}
