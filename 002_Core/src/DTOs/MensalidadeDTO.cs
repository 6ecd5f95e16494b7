/*
 * Adapts a MensalidadeModel for data binding: the constructor copies the model's fields into
 * change-notifying properties and keeps the model's status text and a comparison date fixed for
 * the object's lifetime. DsSituacaoMensalidade and CorSituacao are computed on each read from
 * SnPago, that fixed status and DtVencimento compared with the comparison date. The DtVencimento
 * and SnPago setters also announce those two derived properties, so bound views re-read them.
 */
using Core.Constants;
using Core.Helpers;
using Core.Models;
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace Core.DTOs
{
	public class MensalidadeDTO : INotifyPropertyChanged
    {
		/// <summary>
		/// Set only in the constructor and never replaced, so the derived status always starts from
		/// the model's original text.
		/// </summary>
		private string _dsSituacaoOriginalMensalidade;
		/// <summary>
		/// Reference date for the due check, fixed at construction, so the status does not move
		/// with the clock unless a new DTO is built.
		/// </summary>
		private DateTimeOffset _dtComparacao;
		private int _cdMensalidade;
		private PessoaModel _objPessoa;
		private int _nrParcela;
		private double _vlMensalidade;
		private DateTimeOffset _dtVencimento;
		private string _dsCodigoBarra;
		private string _dsDescricao;
		private DateTimeOffset _dtRecebido;
		private DateTimeOffset? _dtLido;
		private bool _snDescontoCondicional;
		private bool _snLido;
		private bool _snAtivo;
		private string _dsInstrucao;
		private bool _snPago;
		private string _dsLinkPix;

		public event PropertyChangedEventHandler PropertyChanged;

		public int CdMensalidade
		{
			get { return _cdMensalidade; }
			set
			{
				// Each setter returns early on an equal value, so PropertyChanged fires only on a
				// real change.
				if (_cdMensalidade == value)
					return;
				_cdMensalidade = value;
				OnPropertyChanged(nameof(CdMensalidade));
			}
		}

		public PessoaModel ObjPessoa
		{
			get { return _objPessoa; }
			set
			{
				// Uses object.Equals, so a different PessoaModel instance that compares equal
				// raises no notification.
				if (Equals(_objPessoa, value))
					return;
				_objPessoa = value;
				OnPropertyChanged(nameof(ObjPessoa));
			}
		}

		public int NrParcela
		{
			get { return _nrParcela; }
			set
			{
				if (_nrParcela == value)
					return;
				_nrParcela = value;
				OnPropertyChanged(nameof(NrParcela));
			}
		}

		public double VlMensalidade
		{
			get { return _vlMensalidade; }
			set
			{
				if (_vlMensalidade == value)
					return;
				_vlMensalidade = value;
				OnPropertyChanged(nameof(VlMensalidade));
			}
		}

		public DateTimeOffset DtVencimento
		{
			get { return _dtVencimento; }
			set
			{
				if (DateTimeOffset.Equals(_dtVencimento, value))
					return;
				_dtVencimento = value;
				// The derived properties read DtVencimento, so bound views must re-read them when
				// it changes.
				OnPropertyChanged(nameof(DsSituacaoMensalidade));
				OnPropertyChanged(nameof(CorSituacao));
				OnPropertyChanged(nameof(DtVencimento));
			}
		}

		public string DsCodigoBarra
		{
			get { return _dsCodigoBarra; }
			set
			{
				if (string.Equals(_dsCodigoBarra, value, StringComparison.Ordinal))
					return;
				_dsCodigoBarra = value;
				OnPropertyChanged(nameof(DsCodigoBarra));
			}
		}

		public string DsDescricao
		{
			get { return _dsDescricao; }
			set
			{
				if (string.Equals(_dsDescricao, value, StringComparison.Ordinal))
					return;
				_dsDescricao = value;
				OnPropertyChanged(nameof(DsDescricao));
			}
		}

		public DateTimeOffset DtRecebido
		{
			get { return _dtRecebido; }
			set
			{
				if (DateTimeOffset.Equals(_dtRecebido, value))
					return;
				_dtRecebido = value;
				OnPropertyChanged(nameof(DtRecebido));
			}
		}

		public DateTimeOffset? DtLido
		{
			get { return _dtLido; }
			set
			{
				// Nullable.Equals treats two nulls as equal and a null against a value as
				// different.
				if (Nullable.Equals(_dtLido, value))
					return;
				_dtLido = value;
				OnPropertyChanged(nameof(DtLido));
			}
		}

		public bool SnDescontoCondicional
		{
			get { return _snDescontoCondicional; }
			set
			{
				if (_snDescontoCondicional == value)
					return;
				_snDescontoCondicional = value;
				OnPropertyChanged(nameof(SnDescontoCondicional));
			}
		}

		public bool SnLido
		{
			get { return _snLido; }
			set
			{
				if (_snLido == value)
					return;
				_snLido = value;
				OnPropertyChanged(nameof(SnLido));
			}
		}

		public bool SnAtivo
		{
			get { return _snAtivo; }
			set
			{
				if (_snAtivo == value)
					return;
				_snAtivo = value;
				OnPropertyChanged(nameof(SnAtivo));
			}
		}

		public string DsInstrucao
		{
			get { return _dsInstrucao; }
			set
			{
				if (string.Equals(_dsInstrucao, value, StringComparison.Ordinal))
					return;
				_dsInstrucao = value;
				OnPropertyChanged(nameof(DsInstrucao));
			}
		}

		public bool SnPago
		{
			get { return _snPago; }
			set
			{
				if (_snPago == value)
					return;
				_snPago = value;
				// Payment overrides the date-based status and colour, so both must be re-read when
				// SnPago changes.
				OnPropertyChanged(nameof(DsSituacaoMensalidade));
				OnPropertyChanged(nameof(CorSituacao));
				OnPropertyChanged(nameof(SnPago));
			}
		}

		public string DsLinkPix
		{
			get { return _dsLinkPix; }
			set
			{
				if (string.Equals(_dsLinkPix, value, StringComparison.Ordinal))
					return;
				_dsLinkPix = value;
				OnPropertyChanged(nameof(DsLinkPix));
			}
		}

		public MensalidadeDTO(MensalidadeModel mensalidadeModel, DateTimeOffset dtComparacao)
		{
			// Both fields are assigned before the property copies, so the derived getters already
			// have their inputs. A null model throws at this first access.
			_dsSituacaoOriginalMensalidade = mensalidadeModel.DsSituacaoMensalidade;
			_dtComparacao = dtComparacao;

			CdMensalidade = mensalidadeModel.CdMensalidade;
			ObjPessoa = mensalidadeModel.ObjPessoa;
			NrParcela = mensalidadeModel.NrParcela;
			VlMensalidade = mensalidadeModel.VlMensalidade;
			DtVencimento = mensalidadeModel.DtVencimento;
			DsCodigoBarra = mensalidadeModel.DsCodigoBarra;
			DsDescricao = mensalidadeModel.DsDescricao;
			DtRecebido = mensalidadeModel.DtRecebido;
			DtLido = mensalidadeModel.DtLido;
			SnDescontoCondicional = mensalidadeModel.SnDescontoCondicional;
			SnLido = mensalidadeModel.SnLido;
			SnAtivo = mensalidadeModel.SnAtivo;
			DsInstrucao = mensalidadeModel.DsInstrucao;
			SnPago = mensalidadeModel.SnPago;
			DsLinkPix = mensalidadeModel.DsLinkPix;
		}

		public string DsSituacaoMensalidade
		{
			get
			{
				// Paid rows show the model's text unchanged. Unpaid rows whose original text is
				// not PagamentoPendente also keep it. Only unpaid pending rows are relabelled "A
				// vencer" or "Vencido" by the due-date check.
				if (SnPago)
					return _dsSituacaoOriginalMensalidade;

				if (_dsSituacaoOriginalMensalidade != SituacaoMensalidadeConstant.PagamentoPendente)
					return _dsSituacaoOriginalMensalidade;

				if (VerificarSeEstaPendenteVencimento())
					return "A vencer";

				return "Vencido";
			}
		}

		public string DsSituacaoOriginalMensalidade => _dsSituacaoOriginalMensalidade;

		public Xamarin.Forms.Color CorSituacao
		{
			get
			{
				if (SnPago)
					return CarregarCorDoResource("CorMensalidadePaga");

				// Unpaid rows whose status is not PagamentoPendente share the pending colour with
				// rows that are not yet due.
				if (_dsSituacaoOriginalMensalidade != SituacaoMensalidadeConstant.PagamentoPendente)
					return CarregarCorDoResource("CorMensalidadePendente");

				if (VerificarSeEstaPendenteVencimento())
					return CarregarCorDoResource("CorMensalidadePendente");

				return CarregarCorDoResource("CorMensalidadeVencida");
			}
		}

		private Xamarin.Forms.Color CarregarCorDoResource(string nome)
		{
			// A resource that is not a Color falls back to Transparent. This needs
			// Application.Current to be set.
			return
				Xamarin.Forms.Application.Current.Resources[nome] is Color color
					? color
					: Color.Transparent;
		}


		private bool VerificarSeEstaPendenteVencimento()
		{
			// Both sides are cut to .Date, so the time of day is ignored. A due date of 10:00 and
			// a comparison at 23:00 on the same day compare as equal days.
			return DateTimeOffsetHelper.Instance.IsMaiorOuIgual(DtVencimento.Date, _dtComparacao.Date);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			// The null-conditional skips the call when nothing is subscribed, as during
			// construction.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
    }
}
