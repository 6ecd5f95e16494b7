/*
 * Download state of a file on this device, numbered from 1.
 */
namespace Core.Enums
{
    public enum SituacaoDownloadEnum
    {
        NaoBaixado = 1,
        Baixando = 2,
        Baixado = 3,
        NaoPermiteBaixarDispositivo = 4
    }
}
