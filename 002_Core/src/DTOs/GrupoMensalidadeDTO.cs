/*
 * Labels the group with Situacao and copies the items in once, so later source-list changes don't
 * show; a null list throws.
 */
using System.Collections.Generic;

namespace Core.DTOs
{
    /// <summary>
    /// Agrupamento de mensalidades
    /// </summary>
    /// <seealso cref="Core.DTOs.MensalidadeDTO" />
    public class GrupoMensalidadeDTO : List<MensalidadeDTO>
    {
        public string Situacao { get; set; }

        public GrupoMensalidadeDTO(string situacao, IList<MensalidadeDTO> mensalidades)
        {
            Situacao = situacao;
            AddRange(mensalidades);
        }
    }
}
