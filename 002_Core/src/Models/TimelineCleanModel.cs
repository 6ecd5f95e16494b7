/*
 * Plain timeline entry that does not derive from RealmObject, so Realm does not store it, and its
 * auto-property setters raise no change notification.
 */
using Core.ViewModels;
using System;

namespace Core.Models
{
    public class TimelineCleanModel
    {
        public string Id { get; set; }
        public string Icone { get; set; }
        public string Titulo { get; set; }
        public string Descricao { get; set; }
        public DateTimeOffset Data { get; set; }
        public string Imagem { get; set; }
        public int Tipo { get; set; }
        public BaseViewModel ViewModel { get; set; }
        public bool Lido { get; set; }
    }
}
