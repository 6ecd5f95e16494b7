using System.Collections.Generic;

namespace Core.Interfaces
{
    /// <summary>
    /// Grading terms by number, and the current one.
    /// </summary>
    public interface IBimestreRepository
    {
        Dictionary<int, string> CarregaDados();

        int? CarregaAtual();
    }
}
