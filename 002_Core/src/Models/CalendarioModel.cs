/*
 * Plain class, not a RealmObject, holding three DateTimeOffset values, two strings and a flag,
 * with no check that DataFim follows DataInicio.
 */
using System;
namespace Core.Models
{
    public class CalendarioModel
    {
        public DateTimeOffset DataAgrupado { get; set; }
        public DateTimeOffset DataInicio { get; set; }
        public DateTimeOffset DataFim { get; set; }
        public string Descricao { get; set; }
        public bool TodoDia { get; set; }
        public string Cor { get; set; }
    }
}
