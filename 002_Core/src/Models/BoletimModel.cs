/*
 * Plain class with no RealmObject base, so Realm does not persist it; it only carries values.
 */
using System;
namespace Core.Models
{
    public class BoletimModel
    {
        public string Grupo { get; set; }
        public string Materia { get; set; }
        public string Avaliacao { get; set; }
        public DateTimeOffset Data { get; set; }
        public double Nota { get; set; }
    }
}
