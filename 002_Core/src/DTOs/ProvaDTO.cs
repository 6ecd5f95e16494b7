/*
 * Snapshot of a ProvaModel: the constructor copies twelve values once, so later changes to the
 * model are not reflected. Only CdTurmaEtapa and CdDisciplina keep public setters, and
 * EsconderNotaProva is the only way to alter the grade afterwards.
 */
using System;
using Core.Models;

namespace Core.DTOs
{
    public class ProvaDTO
    {
        public int CdTurmaEtapa { get; set; }
        public int CdDisciplina { get; set; }

        #region Propriedades Públicas
        public int CdProva { get; private set; }
        public int CdMatricula { get; private set; }
        public string DsProva { get; private set; }
        public DateTimeOffset DtProva { get; private set; }
        public bool SnLido { get; private set; }
        public double? VlNota { get; private set; }
        public string DsCurso { get; private set; }
        public string DsTurma { get; private set; }
        public string DsDisciplina { get; private set; }
        public string DsProfessor { get; private set; }
        #endregion

        /// <summary>
        /// A null provaModel throws NullReferenceException at the first read.
        /// </summary>
        public ProvaDTO(ProvaModel provaModel)
        {
            CdTurmaEtapa = provaModel.CdTurmaEtapa;
            CdDisciplina = provaModel.CdDisciplina;
            CdProva = provaModel.CdProva;
            CdMatricula = provaModel.CdMatricula;
            DsProva = provaModel.DsProva;
            DtProva = provaModel.DtProva;
            SnLido = provaModel.SnLido;
            VlNota = provaModel.VlNota;
            DsCurso = provaModel.DsCurso;
            DsTurma = provaModel.DsTurma;
            DsDisciplina = provaModel.DsDisciplina;
            DsProfessor = provaModel.DsProfessor;
        }

        /// <summary>
        /// Clears the grade for good; afterwards the DTO reads the same as one built from a model
        /// with no VlNota.
        /// </summary>
        public void EsconderNotaProva()
        {
            VlNota = null;
        }
    }
}
