/*
 * Stores courses from the API in the local Realm database and lists the active ones sorted by
 * DsCurso, either all courses or only those of one client. Sincronizar links each course to its
 * ClienteModel by looking the client up in the same transaction.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Api = Core.DTOs.Api;

namespace Core.Services.Databases
{
    public class CursoServiceDatabase : ICursoRepository
    {
        public IList<CursoModel> CarregarCursos()
        {
            return RealmPlugin.Instance.GetRealm()
                                       .All<CursoModel>()
                                       .Where(c => c.SnAtivo == true)
                                       .OrderBy(c => c.DsCurso)
                                       .ToList();
        }

        public IList<CursoModel> CarregarCursosCliente(ClienteModel clienteModel)
        {
            return RealmPlugin.Instance.GetRealm()
                                       .All<CursoModel>()
                                       .Where(c => c.ObjCliente == clienteModel)
                                       .Where(c => c.SnAtivo == true)
                                       .OrderBy(c => c.DsCurso)
                                       .ToList();
        }

        public async Task Sincronizar(IList<Api.Curso> cursos)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach (Api.Curso curso in cursos)
                {
                    // Upsert by CdCurso: a stored course is updated, otherwise a new one with that
                    // key is added.
                    var cursoModel = tempRealm.Find<CursoModel>(curso.CdCurso) ??
                         new CursoModel { CdCurso = curso.CdCurso };

                    // Find returns null for a client that has not been synced yet, which leaves
                    // the course unlinked. Syncing clients before courses keeps the link set.
                    cursoModel.ObjCliente = tempRealm.Find<ClienteModel>(curso.CdCliente);
                    cursoModel.DsCurso = curso.DsCurso;
                    cursoModel.DsGrau = curso.DsGrau;
                    cursoModel.DsLinkCurso = curso.DsLinkCurso;
                    cursoModel.DsLinkImagem = curso.DsLinkImagem;
                    cursoModel.SnAtivo = curso.SnAtivo;

                    tempRealm.Add(cursoModel);
                }
            });
        }
    }
}
