/*
 * Holds enumerations for read-receipt keys, sync status and message types, spread over three
 * namespaces. Several carry the same number under different names: AguardandoEnvio, Aguardando,
 * AGUARDANDO, Pendente and RecadoEnum.Status.Inclusao are all 1.
 */
namespace Core.Models
{
    /// <summary>
    /// Keys (cd_chave) and sync status of the read receipts kept in ControleConteudoModel.
    /// Known keys: 1 FiProva, 4 AulaAluno, 5 Recado, 10 AvaliacaoInstitucional, 11 Prova, 13 Aula.
    /// </summary>
    public static class ControleConteudoEnum
    {
        /// <summary>
        /// Together with ChaveControleEnum (3, 6), ControleConteudoCdChaveEnum (4) and
        /// ChavesControleConteudo (7), these keys all take distinct values, so adding a key means
        /// checking all four enums.
        /// </summary>
        public enum Chave
        {
            Recado = 5,
            Rotina = 8,
            Tarefa = 9
        }

        public enum StatusSincronizacao
        {
            AguardandoEnvio = 1
        }
    }

    public enum ChaveControleEnum
    {
        Mensalidade = 3,
        Media = 6
    }

    public enum StatusServidorEnum
    {
        Aguardando = 1
    }

    public static class RecadoEnum
    {
        public enum Tipo
        {
            Resposta = 1,
            Visualizacao = 2
        }

        public enum Status
        {
            Inclusao = 1
        }
    }
}

namespace Core.DTOs.Api.EnfileiradorRequest
{
    public enum ControleConteudoCdChaveEnum
    {
        AULA_ALUNO = 4
    }

    public enum ControleConteudoCdStatusSincronizacaoEnum
    {
        AGUARDANDO = 1
    }
}

namespace Core.Services.MobileServices.Tipo
{
    public static class Chaves
    {
        public enum ChavesControleConteudo
        {
            ParecerDescritivo = 7
        }
    }

    public enum StatusSincronizacao
    {
        Pendente = 1
    }
}
