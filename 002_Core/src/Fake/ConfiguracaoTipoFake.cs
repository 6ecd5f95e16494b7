/*
 * Builds the settings menu entries on first use and returns the same list afterwards. The entries
 * are types 4, 5 and 6, in that order, for clearing the cache, the about page and signing out.
 * Each entry is paired with an icon string from FontAwesome.
 */
using Core.Fonts;
using Core.Interfaces;
using Core.Models;
using System.Collections.Generic;

namespace Core.Fake
{
    public class ConfiguracaoTipoFake : IConfiguracaoTipoRepository
    {
        private List<ConfiguracaoTipoModel> _tipos;

        public ConfiguracaoTipoFake()
        {
            _tipos = new List<ConfiguracaoTipoModel>();            
        }

        public IList<ConfiguracaoTipoModel> CarregaDados()
        {
            // The list is filled only while empty, so repeated calls never duplicate entries.
            if (_tipos.Count == 0)
            { 
                _tipos.Add(new ConfiguracaoTipoModel
                {
                    Tipo = 4,
                    Icone = FontAwesome.Trash,
                    Nome = "Apagar cache"
                });

                _tipos.Add(new ConfiguracaoTipoModel
                {
                    Tipo = 5,
                    Icone = FontAwesome.Info,
                    Nome = "Sobre o aplicativo"
                });
                
                _tipos.Add(new ConfiguracaoTipoModel
                {
                    Tipo = 6,
                    Icone = FontAwesome.SignOut,
                    Nome = "Sair"
                });
            }

            // Returns the shared list itself, so changes a caller makes persist for later callers.
            return _tipos;
        }

    }
}
