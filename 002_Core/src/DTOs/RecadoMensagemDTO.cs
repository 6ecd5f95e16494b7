/*
 * A class with no members beyond an explicit empty public parameterless constructor.
 */
namespace Core.DTOs
{
    public class RecadoMensagemDTO
    {
        public RecadoMensagemDTO() { }
    }
}
