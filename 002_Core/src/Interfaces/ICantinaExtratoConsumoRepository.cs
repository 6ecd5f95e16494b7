using Core.DTOs;
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Canteen purchases of a person over a period.
    /// </summary>
    public interface ICantinaExtratoConsumoRepository
    {
        IList<CantinaExtratoConsumoModel> CarregarExtrato(int cdPessoa, FiltroCantinaPeriodoDTO filtroPeriodo);

        Task Sincronizar(IList<CantinaExtratoConsumo> cantinaExtratosConsumo);
    }
}
