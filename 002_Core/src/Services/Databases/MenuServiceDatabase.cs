/*
 * Builds the app's side menus and the profile settings menu from MenuModel and
 * MenuCustomizadoModel records in the local Realm, and writes server menu data into that store.
 * Menus belong to a class (turma). The app-menu methods take the class from the profile's selected
 * enrollment and keep only active entries of that class. CarregarMenusApp assembles up to five
 * titled groups in a fixed order and adds in-memory placeholders where the store has nothing,
 * while CarregarMenusConfig lists the stored profiles.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Constants;
using Core.DTOs;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;

namespace Core.Services.Databases
{
    public class MenuServiceDatabase : IMenuRepository
    {
        /// <summary>
        /// Source of the stored configuration, whose selected profile supplies the header text, the
        /// finance check and the role filter in CarregarMenusApp.
        /// </summary>
        private readonly IConfiguracaoRepository _configuracao;
        private readonly IPerfilRepository _perfil;

        public MenuServiceDatabase(IConfiguracaoRepository configuracao, IPerfilRepository perfil)
        {
            _configuracao = configuracao;
            _perfil = perfil;
        }

        /// <summary>
        /// Returns the CdMenu of each active menu in the course, app, message and settings groups
        /// that belongs to the selected class. An empty list comes back when the profile, its
        /// selected enrollment or that enrollment's class is null.
        /// </summary>
        public IList<int> CarregarCodigosMenusApp(PerfilModel perfilModel)
        {
            var tempRealm = RealmPlugin.Instance.GetRealm();
            var retorno = new List<int>();

            if (perfilModel?.ObjMatriculaSelecionada?.ObjTurma == null)
            {
                return retorno;
            }

            var turmaModel = perfilModel.ObjMatriculaSelecionada.ObjTurma;
            var configuracaoModel = _configuracao.Carregar();


            // The four group keys are matched in one query; custom menus are not part of this
            // list.
            var menus = tempRealm.All<MenuModel>()
                                        .Where(m =>
                                                    m.DsChaveGrupo == MenuGrupoConstant.Curso ||
                                                    m.DsChaveGrupo == MenuGrupoConstant.App ||
                                                    m.DsChaveGrupo == MenuGrupoConstant.Recado ||
                                                    m.DsChaveGrupo == MenuGrupoConstant.Ajuste
                                        )
                                        .Where(m => m.SnAtivo == true);

            if (turmaModel != null)
            {
                menus = menus.Where(m => m.ObjTurma == turmaModel);
            }
            // The results are loaded into a list before the projection, so Select runs in memory
            // over the loaded objects rather than inside the Realm query.
            return menus.ToList().Select(m => m.CdMenu).ToList();
        }

        /// <summary>
        /// Builds the app menu groups in this order: course, app, messages, custom, settings. A
        /// null profile means no class is chosen, so class filters are skipped, active menus of
        /// every class are returned and no header entry is made. A profile whose enrollment or
        /// class is null yields an empty list. Each group's title is the DsGrupo of its first
        /// stored entry.
        /// </summary>
        public IList<MenuGrupoDTO> CarregarMenusApp(PerfilModel perfilModel)
        {
            var tempRealm = RealmPlugin.Instance.GetRealm();
            var retorno = new List<MenuGrupoDTO>();
            // seletorTurma is true only for a null profile, and it suppresses the class header
            // entry below.
            var seletorTurma = false;
            TurmaModel turmaModel = null;

            if (perfilModel == null)
            {
                seletorTurma = true;
            }
            else
            {
                if (perfilModel.ObjMatriculaSelecionada?.ObjTurma == null)
                {
                    return retorno;
                }
                turmaModel = perfilModel.ObjMatriculaSelecionada.ObjTurma;
            }

            var configuracaoModel = _configuracao.Carregar();
            var menuCurso = tempRealm.All<MenuModel>()
                                        .Where(m => m.DsChaveGrupo == MenuGrupoConstant.Curso)
                                        .Where(m => m.SnAtivo == true);

            if (turmaModel != null)
            {
                menuCurso = menuCurso.Where(m => m.ObjTurma == turmaModel);
            }

            var listaMenuCurso = menuCurso.OrderBy((m) => m.NrOrdem).ToList();
            var listaDTOMenuCurso = new List<MenuDTO>();

            // The header entry, marked Template 1, shows the class description and semester on two
            // lines. Both values come from the configuration's selected profile, not from the
            // perfilModel argument.
            if (!seletorTurma)
            {
                listaDTOMenuCurso.Add(new MenuDTO
                {
                    DsMenu = $"{configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.ObjTurma.DsDescricao}\n{configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.ObjTurma.DsAnosemestre}",
                    Template = 1
                });
            }
            foreach (var menu in listaMenuCurso)
            {
                listaDTOMenuCurso.Add(new MenuDTO
                {
                    DsMenu = menu.DsMenu,
                    DsChave = menu.DsChave,
                    Template = 0
                });
            }

            // An in-memory entry titled "Meus cursos" keeps the course group present when no
            // course menu is stored. It only supplies the title, because the DTO list is already
            // built. Example: a profile with a class but no course menus gives a "Meus cursos"
            // group holding just the header, and a null profile gives that group with no entries.
            if (listaMenuCurso.Count == 0)
            {
                listaMenuCurso.Add(new MenuModel
                {
                    DsGrupo = "Meus cursos"
                });
            }

            var menuApp = tempRealm.All<MenuModel>()
                                        .Where(m => m.DsChaveGrupo == MenuGrupoConstant.App)
                                        .Where(m => m.SnAtivo == true);
            if (turmaModel != null)
            {
                menuApp = menuApp.Where(m => m.ObjTurma == turmaModel);
            }

            var listaMenuAPP = menuApp.OrderBy((m) => m.NrOrdem).ToList();
            var listaDTOMenuApp = new List<MenuDTO>();
            foreach (var menu in listaMenuAPP)
            {
                // Permissão de financeiro
                if (menu.DsChave == MenuConstant.Mensalidade && !configuracaoModel.ObjPerfilSelecionado.ObjPessoa.SnFinanceiro)
                {
                    // The monthly-fee entry is left out unless the selected profile's person has
                    // SnFinanceiro set. The group is still added, because its count comes from the
                    // stored list, so it can end up empty.
                    continue;
                }

                listaDTOMenuApp.Add(new MenuDTO
                {
                    DsMenu = menu.DsMenu,
                    DsChave = menu.DsChave,
                    Template = 0
                });
            }

            var menuMensagens = tempRealm.All<MenuModel>()
                                         .Where(m => m.DsChaveGrupo == MenuGrupoConstant.Recado)
                                         .Where(m => m.SnAtivo == true);
            if (turmaModel != null)
            {
                menuMensagens = menuMensagens.Where(m => m.ObjTurma == turmaModel);
            }

            var listaMenuMensagens = menuMensagens.OrderBy((m) => m.NrOrdem).ToList();
            var listaDTOMenuMensagens = new List<MenuDTO>();
            foreach (var menu in listaMenuMensagens)
            {
                listaDTOMenuMensagens.Add(new MenuDTO
                {
                    DsMenu = menu.DsMenu,
                    DsChave = menu.DsChave,
                    Template = 0
                });
            }

            var listaDTOMenuCustomizado = new List<MenuDTO>();
            var listaMenuCustomizado = new List<MenuCustomizadoModel>();

            // Custom menus are read only when a class is known. They must match the class by
            // CdTurma, be active and carry the same TpPapel as the selected profile's person, and
            // they are sorted by name rather than by NrOrdem.
            if (turmaModel != null)
            {
                var tpPapelPessoaPerfil = configuracaoModel.ObjPerfilSelecionado.ObjPessoa.TpPapel;
                listaMenuCustomizado = tempRealm.All<MenuCustomizadoModel>()
                                                .Where(mc => mc.CdTurma == turmaModel.CdTurma)
                                                .Where(mc => mc.SnAtivo == true)
                                                .Where(mc => mc.TpPapel == tpPapelPessoaPerfil)
                                                .OrderBy(mc => mc.DsMenu).ToList();
                foreach (var menuCustomizado in listaMenuCustomizado)
                {
                    // Every custom entry gets the shared MenuCustomizado key and Template 2, so
                    // entries differ only by CdAppPerfilMenuCustomizado, name and the
                    // open-inside-app flag.
                    listaDTOMenuCustomizado.Add(new MenuDTO
                    {
                        DsMenu = menuCustomizado.DsMenu,
                        CdAppPerfilMenuCustomizado = menuCustomizado.CdAppPerfilMenuCustomizado,
                        SnAbrirLinkDentroApp = menuCustomizado.SnAbrirLinkDentroApp,
                        DsChave = MenuConstant.MenuCustomizado,
                        Template = 2
                    });
                }
            }

            var menuAjustes = tempRealm.All<MenuModel>()
                           .Where(m => m.DsChaveGrupo == MenuGrupoConstant.Ajuste)
                           .Where(m => m.SnAtivo == true);
            if (turmaModel != null)
            {
                menuAjustes = menuAjustes.Where(m => m.ObjTurma == turmaModel);
            }

            var listaMenuAjustes = menuAjustes.OrderBy((m) => m.NrOrdem).ToList();
            // When no settings menu is stored, a default "Configurações" entry under "Ajustes" is
            // built in memory and never written to Realm, so the settings group is always
            // returned.
            if (listaMenuAjustes.Count == 0)
            {
                listaMenuAjustes.Add(new MenuModel
                {
                    CdTurma = 0, //Cod turma do servidor menu app
                    ObjTurma = turmaModel,
                    DsChave = MenuConstant.Configuracao,
                    DsMenu = "Configurações",
                    SnPermitirDesmarcar = false,
                    SnAtivo = true,
                    DsGrupo = "Ajustes",
                    DsChaveGrupo = MenuGrupoConstant.Ajuste,
                    NrOrdem = 1
                });

            }
            var listaDTOMenuAjustes = new List<MenuDTO>();
            foreach (var menu in listaMenuAjustes)
            {
                listaDTOMenuAjustes.Add(new MenuDTO
                {
                    DsMenu = menu.DsMenu,
                    DsChave = menu.DsChave,
                    Template = 0
                });
            }

            // A group is added only when its source list has entries. The course and settings
            // lists cannot be empty here because of the placeholders.
            if (listaMenuCurso.Count > 0)
            {
                retorno.Add(new MenuGrupoDTO(listaMenuCurso.FirstOrDefault()?.DsGrupo, listaDTOMenuCurso));
            }

            if (listaMenuAPP.Count > 0)
            {
                retorno.Add(new MenuGrupoDTO(listaMenuAPP.FirstOrDefault()?.DsGrupo, listaDTOMenuApp));
            }

            if (listaMenuMensagens.Count > 0)
            {
                retorno.Add(new MenuGrupoDTO(listaMenuMensagens.FirstOrDefault()?.DsGrupo, listaDTOMenuMensagens));
            }

            //MENU SERVER CUSTOMIZADO
            if (listaMenuCustomizado.Count > 0)
            {
                retorno.Add(new MenuGrupoDTO(string.Empty, listaDTOMenuCustomizado));
            }

            if (listaMenuAjustes.Count > 0)
            {
                retorno.Add(new MenuGrupoDTO(listaMenuAjustes.FirstOrDefault()?.DsGrupo, listaDTOMenuAjustes));
            }

            return retorno;
        }

        /// <summary>
        /// Builds the single "Informações do perfil" group. It holds one entry per stored profile,
        /// showing the person's name and client name on two lines with the profile attached as
        /// ObjPerfil, followed by a fixed "Gerenciar perfis" entry. With no profiles, the group
        /// holds only that last entry.
        /// </summary>
        public IList<MenuGrupoDTO> CarregarMenusConfig()
        {
            var retorno = new List<MenuGrupoDTO>();
            var listaMenu = new List<MenuDTO>();
            var listaPerfis = _perfil.CarregarDados();

            foreach (var perfil in listaPerfis)
            {
                listaMenu.Add(new MenuDTO
                {
                    DsMenu = $"{perfil.ObjPessoa.DsNome}\n{perfil.ObjPessoa.ObjCliente.DsCliente}",
                    DsChave = MenuConstant.Perfil,
                    Template = 0,
                    ObjPerfil = perfil
                });
            }

            listaMenu.Add(new MenuDTO
            {
                DsMenu = "Gerenciar perfis",
                DsChave = MenuConstant.GerenciarPerfil,
                Template = 0
            });

            retorno.Add(new MenuGrupoDTO("Informações do perfil", listaMenu));

            return retorno;
        }

        /// <summary>
        /// Stores server menus in one asynchronous write transaction, matching each by CdTurma plus
        /// DsChave. A match is updated in place; otherwise a new MenuModel is created with those
        /// two keys. Menus absent from the input are left as they are, including their SnAtivo
        /// value.
        /// </summary>
        public async Task Sincronizar(IList<Menu> menus)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach (var menu in menus)
                {
                    var menuModel = tempRealm.All<MenuModel>()
                                                      .Where(m => m.CdTurma == menu.CdTurma)
                                                      .Where(m => m.DsChave == menu.DsChave)
                                                      .FirstOrDefault();

                    if (menuModel == null)
                    {
                        menuModel = new MenuModel();
                        menuModel.CdTurma = menu.CdTurma;
                        menuModel.DsChave = menu.DsChave;
                    }


                    // The class link is resolved by primary key on every sync. It stays null while
                    // the class is not stored, and a later sync fills it once the class is there.
                    menuModel.ObjTurma = tempRealm.Find<TurmaModel>(menu.CdTurma);
                    menuModel.CdMenu = menu.CdMenu;
                    menuModel.DsMenu = menu.DsMenu;
                    menuModel.SnPermitirDesmarcar = menu.SnPermitirDesmarcar;
                    menuModel.SnAtivo = menu.SnAtivo;
                    menuModel.DsGrupo = menu.DsGrupo;
                    menuModel.DsChaveGrupo = menu.DsChaveGrupo;
                    menuModel.NrOrdem = menu.NrOrdem;
                    tempRealm.Add(menuModel, update: false);
                }
            });
        }
    }
}
