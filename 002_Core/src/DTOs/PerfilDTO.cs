/*
 * Plain mutable holder of five properties with no behavior, including a settable SnSelecionado
 * flag.
 */
namespace Core.DTOs
{
    public class PerfilDTO
    {
        public int CdPessoa { get; set; }
        public string CdPerfil { get; set; }
        public string DsNome { get; set; }
        public string DsCliente { get; set; }
        public bool SnSelecionado { get; set; }
    }
}
