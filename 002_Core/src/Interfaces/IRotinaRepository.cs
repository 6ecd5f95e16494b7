/*
 * Contract for routines: lookup by code, a list per enrolment within a period filter, marking one
 * read, and async storing of API routines.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IRotinaRepository
    {
        RotinaModel CarregarPorCdRotina(int cdRotina);

        IList<RotinaModel> CarregarRotinas(int cdMatricula, FiltroRotinaPeriodoDTO filtroPeriodo);

        void MarcarLido(int cdRotina);

        Task Sincronizar(IList<Rotina> rotinas);
    }
}
