/*
 * String identifiers for menu entries, each a const with a MENU- prefix and hyphen-separated
 * words, so they compile into callers and can serve as switch case labels.
 */
namespace Core.Constants
{
    public class MenuConstant
    {
        public const string Boletim = "MENU-BOLETIM";
        public const string LinhaDoTempo = "MENU-LINHA-DO-TEMPO";
        public const string Curso = "MENU-CURSO";
        public const string Configuracao = "MENU-CONFIGURACAO";
        public const string Perfil = "MENU-PERFIL";
        public const string GerenciarPerfil = "MENU-GERENCIAR-PERFIL";
        public const string Mensalidade = "MENU-MENSALIDADE";
        public const string Aula = "MENU-AULA";
        public const string MaterialApoio = "MENU-MATERIAL-APOIO";
        public const string Horario = "MENU-HORARIO";
        public const string Calendario = "MENU-CALENDARIO";
        public const string Recado = "MENU-RECADO";
        public const string Noticia = "MENU-NOTICIA";
        public const string AvaliacaoInstitucional = "MENU-AVALIACAO-INSTITUCIONAL";
        /// <summary>
        /// GaleriaFoto, TerminalAcesso, ParecerDescritivo and MenuCustomizado share member names
        /// with LinkRecursoTelaConstant but hold different, hyphenated strings, so the two sets are
        /// not interchangeable.
        /// </summary>
        public const string GaleriaFoto = "MENU-GALERIA-FOTO";
        public const string TerminalAcesso = "MENU-TERMINAL-ACESSO";
        public const string ParecerDescritivo = "MENU-PARECER-DESCRITIVO";
        public const string Cantina = "MENU-CANTINA";
        public const string Rotina = "MENU-ROTINA";
        public const string Tarefa = "MENU-TAREFA";
        /// <summary>
        /// This is the only identifier here with an INTERNO- prefix instead of MENU-.
        /// </summary>
        public const string MenuCustomizado = "INTERNO-MENU-CUSTOMIZADO";
    }
}
