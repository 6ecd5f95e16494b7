/*
 * Supplies three auxiliary grades that are built on the first CarregaDados call and kept per
 * instance. Each grade gets a fresh GUID string as its Id, so Ids differ between instances but
 * stay stable within one.
 */
using Core.Interfaces;
using Core.Models;
using System;
using System.Collections.Generic;

namespace Core.Fake
{
    public class NotaAuxiliarFake : INotaAuxiliarRepository
    {
        private IList<NotaAuxiliarModel> _notasAuxiliares;

        public NotaAuxiliarFake()
        {
            _notasAuxiliares = new List<NotaAuxiliarModel>();
        }

        public IList<NotaAuxiliarModel> CarregaDados()
        {
            // Repeated calls return the same list object, so edits by callers persist. If a caller
            // empties the list, the three grades are added again with new Ids.
            if (_notasAuxiliares.Count == 0)
            {
                _notasAuxiliares.Add(new NotaAuxiliarModel { Id = Guid.NewGuid().ToString(), Nome = "Nota de recuperação", Nota = 7.5 });
                _notasAuxiliares.Add(new NotaAuxiliarModel { Id = Guid.NewGuid().ToString(), Nome = "Ajuste", Nota = 8.8 });
                _notasAuxiliares.Add(new NotaAuxiliarModel { Id = Guid.NewGuid().ToString(), Nome = "Média do professor", Nota = 9.0 });
            }
            return _notasAuxiliares;
        }
    }
}
