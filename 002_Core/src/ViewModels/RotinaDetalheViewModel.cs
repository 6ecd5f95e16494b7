/*
 * Shows the detail of one routine. Init starts TaskInit, which reads the routine code from the
 * parameters, loads the routine from the repository and marks it read if it is not already. Any
 * exception is tracked, but only MobileException messages are shown to the user; other failures
 * are only tracked.
 */
using Core.Exceptions;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.ViewModels
{
    public class RotinaDetalheViewModel : BaseViewModel
    {
        public const string CD_ROTINA = "cd_rotina";

        private readonly IRotinaRepository _rotina;
        private readonly IMessageRepository _message;

        private Dictionary<string, string> _parametros;
        private int? _cdRotina;
        /// <summary>
        /// Holds the load task started by Init; it is not awaited here.
        /// </summary>
        private Task _taskInit;

        public RotinaModel Rotina { get => _rotinaModel; private set { if (Equals(_rotinaModel, value)) return; _rotinaModel = value; OnPropertyChanged(); } }

        public RotinaDetalheViewModel(IRotinaRepository rotina, IMessageRepository message)
        {
            _rotina = rotina;
            _message = message;
        }

        private RotinaModel _rotinaModel;

        public override void Init(Dictionary<string, string> parametros)
        {
            _taskInit = TaskInit(parametros);
        }

        public async Task TaskInit(Dictionary<string, string> parametros)
        {
            _parametros = parametros;

            try
            {
                AtribuirParametro();
                CarregarEPopularRotina();
                MarcarLido();
            }
            catch (Exception e)
            {
                AnalyticsPlugin.Instance.TrackError(e);
                await MostrarMensagemExcecao(e);
            }
        }
        
        private void AtribuirParametro()
        {
            if (_parametros.ContainsKey(CD_ROTINA))
            {
                // Convert.ToInt32 throws on non-numeric text. TaskInit then tracks the error but
                // shows nothing, because it is not a MobileException.
                _cdRotina = Convert.ToInt32(_parametros[CD_ROTINA]);
            }

            // A missing key leaves the code null and raises a MobileException, whose message the
            // user sees.
            if (!_cdRotina.HasValue)
            {
                throw new MobileException(Constants.ExceptionConstant.ImpossivelCarregarInformacoesUsuarioLogado);
            }
        }

        private void CarregarEPopularRotina()
        {
            Rotina = _rotina.CarregarPorCdRotina(_cdRotina.Value);
        }

        private void MarcarLido()
        {
            // A null Rotina, or one already read, skips the repository call.
            if (Rotina == null)
            {
                return;
            }

            if (Rotina.SnLido)
            {
                return;
            }

            _rotina.MarcarLido(_cdRotina.Value);
        }

        private async Task MostrarMensagemExcecao(Exception exception)
        {
            if (exception is MobileException)
            {
                await _message.Mensagem("Ops, algo está errado", exception.Message, "Ok, entendi");
            }
        }
    }
}
