/*
 * Writes the server's custom menu entries into the local Realm store in one asynchronous
 * transaction, updating matching entries and adding new ones.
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

namespace Core.Services.Databases
{
    public class MenuCustomizadoServiceDatabase : IMenuCustomizadoRepository
    {



        public async Task Sincronizar(IList<MenuCustomizado> menus)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach (var item in menus)
                {
                    // An entry is identified by the profile menu code together with the class
                    // code, so the same menu sent for two classes is kept as two separate rows.
                    // Only the first match is updated.
                    var menu = tempRealm.All<MenuCustomizadoModel>()
                    .Where(mc => mc.CdAppPerfilMenuCustomizado == item.CdAppPerfilMenuCustomizado)
                    .Where(mc => mc.CdTurma == item.CdTurma).FirstOrDefault();

                    if (menu == null)
                    {
                        menu = new MenuCustomizadoModel();

                        menu.CdAppPerfilMenuCustomizado = item.CdAppPerfilMenuCustomizado;
                        menu.CdTurma = item.CdTurma;
                    }

                    // Only the text, role, in-app link flag and active flag are refreshed here,
                    // while the two key codes are set once when the entry is created.
                    menu.DsMenu = item.DsMenu;
                    menu.TpPapel = item.TpPapel;
                    menu.SnAbrirLinkDentroApp = item.SnAbrirLinkDentroApp;
                    menu.SnAtivo = item.SnAtivo;

                    //Insert ou Update
                    tempRealm.Add(menu, update: false);
                }

            });
        }
    }
}
