/*
 * Lists the notification types with their display names, all active, storing each NotificacaoEnum
 * value as an int in Tipo. The eight entries are created on the first CarregaDados call and that
 * instance reuses them afterwards.
 */
using Core.Interfaces;
using Core.Models;
using System.Collections.Generic;

namespace Core.Fake
{
    public class NotificacaoTipoFake : INotificacaoTipoRepository
    {
        /// <summary>
        /// Owned by one instance. Separate instances hold separate lists, so settings changed
        /// through one do not appear in another.
        /// </summary>
        private IList<NotificacaoTipoModel> _tipos;

        public NotificacaoTipoFake()
        {
            _tipos = new List<NotificacaoTipoModel>();
        }

        public IList<NotificacaoTipoModel> CarregaDados()
        {
            // Seeds only when empty, so later calls return the same list and a toggled Ativo flag
            // persists for the life of the instance. An emptied list is seeded again with every
            // type active.
            if (_tipos.Count == 0)
            {
                // Insertion order is the order callers receive. Tipo holds the enum's integer, so
                // comparing it with NotificacaoEnum needs a cast.
                _tipos.Add(new NotificacaoTipoModel
                {
                    Nome = "Boletos disponíveis",
                    Ativo = true,
                    Tipo = (int)NotificacaoEnum.Financeiro
                });
                _tipos.Add(new NotificacaoTipoModel
                {
                    Nome = "Boletos pagos",
                    Ativo = true,
                    Tipo = (int)NotificacaoEnum.Pagamento
                });
                _tipos.Add(new NotificacaoTipoModel
                {
                    Nome = "Boletos vencidos",
                    Ativo = true,
                    Tipo = (int)NotificacaoEnum.Vencimento
                });
                _tipos.Add(new NotificacaoTipoModel
                {
                    Nome = "Recados",
                    Ativo = true,
                    Tipo = (int)NotificacaoEnum.Recado
                });
                _tipos.Add(new NotificacaoTipoModel
                {
                    Nome = "Imagens",
                    Ativo = true,
                    Tipo = (int)NotificacaoEnum.Imagem
                });
                // The display name "Materiais de apoio" maps to the Disciplina value.
                _tipos.Add(new NotificacaoTipoModel
                {
                    Nome = "Materiais de apoio",
                    Ativo = true,
                    Tipo = (int)NotificacaoEnum.Disciplina
                });
                _tipos.Add(new NotificacaoTipoModel
                {
                    Nome = "Faltas",
                    Ativo = true,
                    Tipo = (int)NotificacaoEnum.Faltas
                });
                _tipos.Add(new NotificacaoTipoModel
                {
                    Nome = "Boletim",
                    Ativo = true,
                    Tipo = (int)NotificacaoEnum.Boletim
                });
            }
            return _tipos;
        }
    }
}
