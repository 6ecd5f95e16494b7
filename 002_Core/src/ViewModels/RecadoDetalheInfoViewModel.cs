/*
 * Shows one message in a one-item list, chosen by the CODIGO_RECADO parameter. Before the message
 * is added, it is given a download helper, so the attachment command can call FinalizarDownload on
 * it.
 */
using Core.DTOs;
using Core.Interfaces;
using Core.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class RecadoDetalheInfoViewModel : BaseViewModel
    {
        private readonly IRecadoMensagemRepository _recadoMensagem;

        public const string CODIGO_RECADO = "CODIGO_RECADO";

        private ObservableCollection<RecadoMensagemModel> _recados;
        public ObservableCollection<RecadoMensagemModel> Recados { get { return _recados; } set { if (Equals(_recados, value)) { return; } _recados = value; OnPropertyChanged(nameof(Recados)); } }

        private Command _selecionaAnexoCommand;
        public Command SelecionarAnexoCommand { get { return _selecionaAnexoCommand; } private set { if (Equals(_selecionaAnexoCommand, value)) { return; } _selecionaAnexoCommand = value; OnPropertyChanged(nameof(SelecionarAnexoCommand)); } }	

        public RecadoDetalheInfoViewModel(IRecadoMensagemRepository recadoMensagem)
        {
            _recadoMensagem = recadoMensagem;

            // Created once. Init adds to it without clearing, so each further Init call appends
            // another item.
            Recados = new ObservableCollection<RecadoMensagemModel>();

            SelecionarAnexoCommand = new Command<RecadoMensagemModel>(async (recado) => await SelecionarAnexo(recado));
        }

        private async Task SelecionarAnexo(RecadoMensagemModel recadoMensagemModel)
        {
            // There is no await inside, so this runs synchronously. It relies on
            // VerificarAnexoRecado having set DownloadAnexo.
            recadoMensagemModel.DownloadAnexo.FinalizarDownload();
        }

        public override void Init(Dictionary<string, string> parametros)
        {
            if (!parametros.ContainsKey(CODIGO_RECADO))
            {
                return;
            }

            // The parameter text is passed through unchanged as the lookup key.
            RecadoMensagemModel item = _recadoMensagem.CarregarPorId(parametros[CODIGO_RECADO]);

            if (item == null)
            {
                return;
            }

            item = VerificarAnexoRecado(item);
            Recados.Add(item);
        }

        /// <summary>
        /// An existing DownloadAnexo is kept, so its state survives; otherwise a new one is created
        /// and bound to this message.
        /// </summary>
        private RecadoMensagemModel VerificarAnexoRecado(RecadoMensagemModel mensagem)
        {
            if (mensagem.DownloadAnexo == null)
            {
                mensagem.DownloadAnexo = new DownloadAnexoRecadoDTO(mensagem);
            }

            return mensagem;
        }
    }
}
