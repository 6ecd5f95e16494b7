/*
 * Ignores the id and returns a new opinion with a fresh GUID and fixed text on every call, so two
 * calls with the same id give different Ids.
 */
using Core.Interfaces;
using Core.Models;
using System;

namespace Core.Fake
{
    public class NotaParecerFake : INotaParecerRepository
    {
        public NotaParecerModel CarregaPorId(string id)
        {
            return new NotaParecerModel
            {
                Id = Guid.NewGuid().ToString(),
                Descricao = "O cuidado em identificar pontos críticos no novo modelo estrutural aqui preconizado estende o alcance e a importância dos procedimentos normalmente adotados."
            };
        }
    }
}
