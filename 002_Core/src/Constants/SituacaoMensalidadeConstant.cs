/*
 * Four status labels held as spaced, mixed-case Portuguese phrases rather than upper-case keys, so
 * any string compared against them must match exactly.
 */
namespace Core.Constants
{
    public class SituacaoMensalidadeConstant
    {
        public const string MensalidadeReservada = "Mensalidade Reservada";
        public const string PagamentoParcial = "Pagamento Parcial";
        public const string PagamentoPendente = "Pagamento Pendente";
        public const string PagamentoRecebido = "Pagamento Recebido";
    }
}
