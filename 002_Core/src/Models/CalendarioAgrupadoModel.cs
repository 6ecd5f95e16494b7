/*
 * Titled list of CalendarioModel items; the object is itself the list, so callers iterate it
 * directly.
 */
using System.Collections.Generic;

namespace Core.Models
{
    public class CalendarioAgrupadoModel : List<CalendarioModel>
    {
        public string Titulo { get; set; }

        public CalendarioAgrupadoModel(string titulo, IEnumerable<CalendarioModel> calendarios)
        {
            Titulo = titulo;
            // AddRange copies the items in, and a null sequence throws ArgumentNullException.
            AddRange(calendarios);
        }
    }
}
