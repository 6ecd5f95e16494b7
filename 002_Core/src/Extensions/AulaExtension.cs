/*
 * Groups lessons by their stage description and wraps each group in a DTO titled with that
 * description. Groups keep the order in which each description first appears, and lessons keep
 * their input order within a group.
 */
using Core.DTOs;
using Core.Models;
using System.Collections.Generic;
using System.Linq;

namespace Core.Extensions
{
    public static class AulaExtension
    {
        public static IList<GrupoAulaDTO> AgruparPorDescricaoEtapa(this IList<AulaModel> aulas)
        {
            return aulas
                .GroupBy(a => a.DsEtapaDescricao)
                .Select(grupo => new GrupoAulaDTO(
                    titulo: grupo.Key,
                    aulas: grupo.ToList()
                ))
                .ToList();
        }
    }
}
