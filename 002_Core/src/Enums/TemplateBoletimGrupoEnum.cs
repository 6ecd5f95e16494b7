/*
 * Kinds of report card group: grade, auxiliary grade, written assessment.
 */
namespace Core.Enums
{
    public enum TemplateBoletimGrupoEnum
    {
        Nota = 1,
        NotaAuxiliar = 2,
        NotaParecer = 3
    }
}
