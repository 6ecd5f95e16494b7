using Core.DTOs.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Canteen balance of a person.
    /// </summary>
    public interface ICantinaSaldoRepository
    {
        string CarregarSaldo(int cdPessoa);

        Task Sincronizar(IList<CantinaSaldo> cantinaSaldos);
    }
}
