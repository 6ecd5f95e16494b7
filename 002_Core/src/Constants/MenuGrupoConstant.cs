/*
 * Group identifiers with a GRUPO- prefix; note that the Recado member holds GRUPO-MENSAGEM rather
 * than a value matching its name.
 */
namespace Core.Constants
{
    public class MenuGrupoConstant
    {
        public const string App = "GRUPO-APP";
        public const string Curso = "GRUPO-CURSO";
        public const string Recado = "GRUPO-MENSAGEM";
        public const string Ajuste = "GRUPO-AJUSTE";
        public const string Perfil = "GRUPO-PERFIL";
    }
}
