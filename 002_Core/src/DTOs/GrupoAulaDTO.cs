/*
 * Titled AulaModel list for grouped display; items are copied in at construction, and a null list
 * throws.
 */
using System.Collections.Generic;
using Core.Models;

namespace Core.DTOs
{
    public class GrupoAulaDTO : List<AulaModel>
    {
        public string Titulo { get; set; }
        public GrupoAulaDTO(string titulo, IList<AulaModel> aulas)
        {
            Titulo = titulo;
            AddRange(aulas);
        }
    }
}
