/*
 * Contract for exams: lookups by exam key or by enrolment and exam, a list and an unread count per
 * enrolment, class term and subject, marking one read, and async sync.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IProvaRepository
    {
        /// <summary>
        /// Both single lookups take a comparison date with the keys and return a DTO instead of the
        /// stored model.
        /// </summary>
        ProvaDTO CarregarPorFiProva(int cdFiProva, DateTimeOffset dtComparacao);

        ProvaDTO CarregarPorId(int cdMatricula, int cdProva, DateTimeOffset dtComparacao);

        IList<ProvaModel> CarregarProvas(int cdMatricula, int cdTurmaEtapa, int cdDisciplina);

        int CarregarTotalNaoLido(int cdMatricula, int cdTurmaEtapa, int cdDisciplina);

        void MarcarLido(int cdMatricula, int cdProva);
        
        Task Sincronizar(IList<Prova> provas);
    }
}
