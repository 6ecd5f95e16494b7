/*
 * Rule codes that timeline entries carry as CdRegraNotificacao. Only the explicit numbers matter,
 * not the order of the members, so changing a value would break the match with what the server
 * sends.
 */
namespace Core.Enums
{
    /// <summary>
    /// Timeline rule (cd_regra_notificacao); the server sends the same numbers.
    /// </summary>
    public enum RegraNotificacaoEnum
    {
        MensalidadePaga = 1,
        MensalidadeVencida = 2,
        MensalidadeDisponivel = 3,
        AulaPresenca = 4,
        AulaFalta = 5,
        BoletimNota = 6,
        MaterialApoio = 7,
        BoletimResultadoFinal = 8,
        BoletimMedia = 9,
        Noticia = 10,
        Recado = 11,
        NovoAnosemestre = 12,
        BoasVindas = 13,
        AvaliacaoInstitucional = 14,
        Rotina = 15,
        Tarefa = 16,
        MenuCustomizado = 17
    }
}
