/*
 * Picks the info cell for each RecadoMensagemModel: replies use the enviado cell, messages with
 * SnSolicitaConfirmacao set use the confirmation cell, and all others use the recebido cell. Any
 * item that is not a RecadoMensagemModel gets null.
 */
using Core.Cells;
using Core.Models;
using Xamarin.Forms;

namespace Core.TemplateSelectors
{
    public class RecadoDetalheInfoTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate _enviado;
        readonly DataTemplate _recebido;
        readonly DataTemplate _recebidoConfirmacao;

        public RecadoDetalheInfoTemplateSelector()
        {
            _enviado = new DataTemplate(typeof(RecadoEnviadoInfoCell));
            _recebido = new DataTemplate(typeof(RecadoRecebidoInfoCell));
            _recebidoConfirmacao = new DataTemplate(typeof(RecadoRecebidoConfirmacaoInfoCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var mensagem = item as RecadoMensagemModel;
            if (mensagem == null)
            {
                return null;
            }

            // A reply (NrTipo 1) is checked first, so such a message uses the sent layout even when it asks
            // for confirmation.
            if (mensagem.NrTipo == (int)RecadoEnum.Tipo.Resposta)
            {
                return _enviado;
            }

            if (mensagem.SnSolicitaConfirmacao)
            {
                return _recebidoConfirmacao;
            }

            // Only the recebido template receives the list's binding context. Because this one
            // template instance is shared, each call overwrites the value with the current
            // container's context.
            _recebido.SetValue(BindableViewCell.ParentBindingContextProperty, container.BindingContext);

            return _recebido;
        }
    }
}
