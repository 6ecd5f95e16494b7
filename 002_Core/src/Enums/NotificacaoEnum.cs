/*
 * Numbered notification kinds, from finance and payments to absences and report cards.
 */
namespace Core.Models
{
    public enum NotificacaoEnum
    {
        Financeiro = 1,
        Pagamento = 2,
        Vencimento = 3,
        Recado = 4,
        Imagem = 5,
        Disciplina = 6,
        Faltas = 7,
        Boletim = 8
    }
}
