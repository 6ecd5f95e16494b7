/*
 * Turns TurmaEtapaModel entries into labels for UI components, either one at a time or as a
 * dictionary from CdTurmaEtapa to label.
 */
using System.Collections.Generic;
using Core.Models;

namespace Core.Extensions
{
    public static class TurmaEtapaExtension
    {
        public static Dictionary<int, string> ToUIComponent(this IList<TurmaEtapaModel> turmasEtapas)
        {
            Dictionary<int, string> resultado = new Dictionary<int, string>();

            foreach (TurmaEtapaModel turmaEtapa in turmasEtapas)
            {
                // NrEtapa -3 takes ObjTurma.DsDescricaoEtapaFinal. A positive number with
                // abbreviation "X", e.g. 2, becomes "2º X". Zero and other negatives are skipped,
                // and a repeated CdTurmaEtapa makes Add throw.
                if (turmaEtapa.NrEtapa == -3)
                {
                    resultado.Add(turmaEtapa.CdTurmaEtapa, turmaEtapa.ObjTurma.DsDescricaoEtapaFinal);
                }
                else if (turmaEtapa.NrEtapa > 0)
                {
                    resultado.Add(turmaEtapa.CdTurmaEtapa, string.Format("{0}º {1}", turmaEtapa.NrEtapa, turmaEtapa.ObjTurma.DsEtapaAbreviado));
                }
            }

            return resultado;
        }

        public static string ToUIComponent(this TurmaEtapaModel turmaEtapaModel)
        {
            if (turmaEtapaModel.NrEtapa == -3)
            {
                return turmaEtapaModel.ObjTurma.DsDescricaoEtapaFinal;
            }

            // Unlike the list version, this formats any other NrEtapa, zero or negative included,
            // and uses DsDescricaoEtapa instead of the abbreviation.
            return string.Format("{0}º {1}", turmaEtapaModel.NrEtapa, turmaEtapaModel.ObjTurma.DsDescricaoEtapa);
        }
    }
}
