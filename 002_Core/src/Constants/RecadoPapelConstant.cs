/*
 * Holds a single role key, ALUNO, as a compile-time constant.
 */
namespace Core.Constants
{
    public class RecadoPapelConstant
    {
        public const string Aluno = "ALUNO";
    }
}
