/*
 * Plain non-Realm data holder with strings, a date, a double Valor, a Lido flag and an int
 * TipoAvaliacao.
 */
using System;

namespace Core.Models
{
    public class NotaModel
    {
        public string NomeProva { get; set; }

        /// <summary>
        /// DateTimeOffset keeps its offset; nothing here converts it to local time.
        /// </summary>
        public DateTimeOffset Data { get; set; }

        public double Valor { get; set; }

        public string Conceito { get; set; }

        public bool Lido { get; set; }

        public string Curso { get; set; }

        public string Turma { get; set; }

        public string Disciplina { get; set; }

        public string Professor { get; set; }

        public int TipoAvaliacao { get; set; }
    }
}
