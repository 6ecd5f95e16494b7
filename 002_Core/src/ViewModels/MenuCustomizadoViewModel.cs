/*
 * Shows a web resource for one custom menu entry. It reuses RecursoWebViewModel's loading and adds
 * only the menu code. Init reads that code from the navigation parameters and only then hands over
 * to the base. InitTask skips the base load when no code was read, and CarregarLinkRecurso adds
 * the code to the link request. Init must therefore run before InitTask for anything to load.
 */
using Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.ViewModels
{
    public class MenuCustomizadoViewModel : RecursoWebViewModel
    {
        public const string CD_MENU_CUSTOMIZADO = "cd_menu_customizado";
        private int? _codigoMenuCustomizado;

        public MenuCustomizadoViewModel(
            IApiService api,
            IConfiguracaoRepository configuracao,
            IDiretorio diretorio,
            IArquivo arquivo,
            INavigationRepository navigation,
            IPermissao permissao)

            : base(api,
                configuracao,
                diretorio,
                arquivo,
                navigation,
                permissao)
        {

        }

        public override void OnAppearing()
        {
        }

        public override void Init(Dictionary<string, string> parametros)
        {
            // Without the key, base.Init is never called and the code stays null, which turns
            // InitTask into a no-op.
            if (!(parametros.ContainsKey(CD_MENU_CUSTOMIZADO)))
            {
                return;
            }

            // MenuViewModel sends CdAppPerfilMenuCustomizado.ToString() under this key.
            // Non-numeric text makes Convert.ToInt32 throw FormatException.
            this._codigoMenuCustomizado = Convert.ToInt32(parametros[CD_MENU_CUSTOMIZADO]);
            base.Init(parametros);
        }

        public override async Task InitTask()
        {
            if (!this._codigoMenuCustomizado.HasValue)
            {
                return;
            }

            await base.InitTask();
        }

        /// <summary>
        /// Passes the screen, responsible and dependent values held by the base, plus the menu code
        /// read in Init.
        /// </summary>
        protected override async Task<DTOs.Api.RecebeLinkRecursoDTOApi> CarregarLinkRecurso()
        {
            return await
                this._api
                    .CarregarLinkRecurso(
                        this.dsTela,
                        this.cdResponsavel,
                        this.cdDependente,
                        this._codigoMenuCustomizado);
        }
    }
}
