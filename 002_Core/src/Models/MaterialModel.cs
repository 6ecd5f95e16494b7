/*
 * Plain in-memory material entry, not a RealmObject, that groups display text, a date, a read flag
 * and a list of MaterialConteudoModel items.
 */
using System;
using System.Collections.Generic;

namespace Core.Models
{
    public class MaterialModel
    {
        /// <summary>
        /// Id is a string, unlike the integer identifiers used by the Realm models.
        /// </summary>
        public string Id
        {
            get;
            set;
        }

        public string Nome
        {
            get;
            set;
        }

        public string Descricao
        {
            get;
            set;
        }

        public DateTimeOffset Data
        {
            get;
            set;
        }

        public bool Lido
        {
            get;
            set;
        }

        /// <summary>
        /// Conteudos has no initializer and stays null until assigned, so code that reads it must
        /// assign it or check it for null.
        /// </summary>
        public IList<MaterialConteudoModel> Conteudos
        {
            get;
            set;
        }

        public string Curso
        {
            get;
            set;
        }

        public string Turma
        {
            get;
            set;
        }

        public string Disciplina
        {
            get;
            set;
        }

        public string Professor
        {
            get;
            set;
        }
    }
}
