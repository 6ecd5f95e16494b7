using Core.Models;

namespace Core.Interfaces
{
    /// <summary>
    /// Written assessments of the report card.
    /// </summary>
    public interface INotaParecerRepository
    {
        NotaParecerModel CarregaPorId(string id);
    }
}
