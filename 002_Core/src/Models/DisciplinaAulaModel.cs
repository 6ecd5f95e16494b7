/*
 * Holds one subject-and-class record for an enrolment: integer codes, descriptive text, flags,
 * nullable release dates and a nullable exam value. Each property checks `IsManaged` and uses
 * either its private backing field, raising `PropertyChanged` itself, or the Realm accessor for
 * its type. The nested `RealmHelper` builds instances and copies the backing fields into Realm
 * storage. `CopyToRealm` skips default-valued fields when asked, but writes the nullable fields
 * unconditionally. The class declares no primary key, and the helper reports that by returning
 * false.
 */
using Realms;
using System;

namespace Core.Models
{
    /// <summary>
    /// The attribute points Realm at the nested `RealmHelper` for creation, copying and key lookup.
    /// </summary>
    [Woven(typeof(RealmHelper))]
    public class DisciplinaAulaModel : RealmObject
    {
		/// <summary>
		/// Integer backing fields start at 0, which is also the value `CopyToRealm` treats as a
		/// default to skip.
		/// </summary>
		private int _cdMatricula;

		/// <summary>
		/// No property here carries `PrimaryKey`, so every integer setter uses
		/// `SetRealmIntegerValue`, not the unique variant.
		/// </summary>
		[WovenProperty]
		public int CdMatricula
        {
			get
			{
				if (IsManaged)
				{
					// The value from `GetRealmIntegerValue<int>` is cast back to `int`. The other
					// integer getters below use the same cast.
					return (int)GetRealmIntegerValue<int>(nameof(CdMatricula));
				}
				else
				{
					return _cdMatricula;
				}
			}
			set
			{
				// Same split as every property in this class: unmanaged writes store the field and
				// notify, while managed writes go to Realm without a notification here.
				if (!IsManaged)
				{
					_cdMatricula = value;
					RaisePropertyChanged(nameof(CdMatricula));
				}
				else
				{
					SetRealmIntegerValue<int>(nameof(CdMatricula), (value));
				}
			}
		}
		
		/// <summary>
		/// Another integer code, copied and skipped on 0 the same way as `CdMatricula`.
		/// </summary>
		private int _cdTurmaEtapa;

		[WovenProperty]
		public int CdTurmaEtapa
        {
			get
			{
				if (IsManaged)
				{
					return (int)GetRealmIntegerValue<int>(nameof(CdTurmaEtapa));
				}
				else
				{
					return _cdTurmaEtapa;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_cdTurmaEtapa = value;
					RaisePropertyChanged(nameof(CdTurmaEtapa));
				}
				else
				{
					SetRealmIntegerValue<int>(nameof(CdTurmaEtapa), (value));
				}
			}
		}
		
		/// <summary>
		/// Another integer code with the same storage, copy and skip-on-0 behaviour.
		/// </summary>
		private int _cdTurma;

		[WovenProperty]
		public int CdTurma
        {
			get
			{
				if (IsManaged)
				{
					return (int)GetRealmIntegerValue<int>(nameof(CdTurma));
				}
				else
				{
					return _cdTurma;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_cdTurma = value;
					RaisePropertyChanged(nameof(CdTurma));
				}
				else
				{
					SetRealmIntegerValue<int>(nameof(CdTurma), (value));
				}
			}
		}
		
		/// <summary>
		/// Integer code whose value 0 is skipped by `CopyToRealm` when `skipDefaults` is set.
		/// </summary>
		private int _cdTurmaMatricula;

		[WovenProperty]
		public int CdTurmaMatricula
        {
			get
			{
				if (IsManaged)
				{
					return (int)GetRealmIntegerValue<int>(nameof(CdTurmaMatricula));
				}
				else
				{
					return _cdTurmaMatricula;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_cdTurmaMatricula = value;
					RaisePropertyChanged(nameof(CdTurmaMatricula));
				}
				else
				{
					SetRealmIntegerValue<int>(nameof(CdTurmaMatricula), (value));
				}
			}
		}
		
		/// <summary>
		/// Integer stage number. With `skipDefaults`, stage 0 is not written, so the stored value
		/// is left as Realm holds it.
		/// </summary>
		private int _nrEtapa;

		[WovenProperty]
		public int NrEtapa
        {
			get
			{
				if (IsManaged)
				{
					return (int)GetRealmIntegerValue<int>(nameof(NrEtapa));
				}
				else
				{
					return _nrEtapa;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_nrEtapa = value;
					RaisePropertyChanged(nameof(NrEtapa));
				}
				else
				{
					SetRealmIntegerValue<int>(nameof(NrEtapa), (value));
				}
			}
		}
		
		/// <summary>
		/// Integer code handled like the other integer fields.
		/// </summary>
		private int _cdDisciplina;

		[WovenProperty]
		public int CdDisciplina
        {
			get
			{
				if (IsManaged)
				{
					return (int)GetRealmIntegerValue<int>(nameof(CdDisciplina));
				}
				else
				{
					return _cdDisciplina;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_cdDisciplina = value;
					RaisePropertyChanged(nameof(CdDisciplina));
				}
				else
				{
					SetRealmIntegerValue<int>(nameof(CdDisciplina), (value));
				}
			}
		}
		
		/// <summary>
		/// String backing fields start as `null`, and `null` is the default `CopyToRealm` compares
		/// against. An empty string is not `null`, so it is still written.
		/// </summary>
		private string _dsDisciplina;

		[WovenProperty]
		public string DsDisciplina
        {
			get
			{
				if (IsManaged)
				{
					return GetStringValue(nameof(DsDisciplina));
				}
				else
				{
					return _dsDisciplina;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_dsDisciplina = value;
					RaisePropertyChanged(nameof(DsDisciplina));
				}
				else
				{
					SetStringValue(nameof(DsDisciplina), value);
				}
			}
		}
		
		/// <summary>
		/// String field with the same `null` default rule.
		/// </summary>
		private string _dsTurma;

		[WovenProperty]
		public string DsTurma
        {
			get
			{
				if (IsManaged)
				{
					return GetStringValue(nameof(DsTurma));
				}
				else
				{
					return _dsTurma;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_dsTurma = value;
					RaisePropertyChanged(nameof(DsTurma));
				}
				else
				{
					SetStringValue(nameof(DsTurma), value);
				}
			}
		}
		
		/// <summary>
		/// Kept as a string. Nothing in this class parses it or checks it as a number.
		/// </summary>
		private string _dsPercentualFrequencia;

		[WovenProperty]
		public string DsPercentualFrequencia
        {
			get
			{
				if (IsManaged)
				{
					return GetStringValue(nameof(DsPercentualFrequencia));
				}
				else
				{
					return _dsPercentualFrequencia;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_dsPercentualFrequencia = value;
					RaisePropertyChanged(nameof(DsPercentualFrequencia));
				}
				else
				{
					SetStringValue(nameof(DsPercentualFrequencia), value);
				}
			}
		}
		
		/// <summary>
		/// Also a string, with no numeric conversion done here.
		/// </summary>
		private string _dsFalta;

		[WovenProperty]
		public string DsFalta
        {
			get
			{
				if (IsManaged)
				{
					return GetStringValue(nameof(DsFalta));
				}
				else
				{
					return _dsFalta;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_dsFalta = value;
					RaisePropertyChanged(nameof(DsFalta));
				}
				else
				{
					SetStringValue(nameof(DsFalta), value);
				}
			}
		}
		
		/// <summary>
		/// String field, skipped by `CopyToRealm` only when `null` and `skipDefaults` is set.
		/// </summary>
		private string _dsSituacao;

		[WovenProperty]
		public string DsSituacao
        {
			get
			{
				if (IsManaged)
				{
					return GetStringValue(nameof(DsSituacao));
				}
				else
				{
					return _dsSituacao;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_dsSituacao = value;
					RaisePropertyChanged(nameof(DsSituacao));
				}
				else
				{
					SetStringValue(nameof(DsSituacao), value);
				}
			}
		}
		
		/// <summary>
		/// Boolean flags default to `false`, so a `false` flag is skipped under `skipDefaults`.
		/// </summary>
		private bool _snDisciplinaForaTurmaMatricula;

		[WovenProperty]
		public bool SnDisciplinaForaTurmaMatricula
        {
			get
			{
				if (IsManaged)
				{
					return GetBooleanValue(nameof(SnDisciplinaForaTurmaMatricula));
				}
				else
				{
					return _snDisciplinaForaTurmaMatricula;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_snDisciplinaForaTurmaMatricula = value;
					RaisePropertyChanged(nameof(SnDisciplinaForaTurmaMatricula));
				}
				else
				{
					SetBooleanValue(nameof(SnDisciplinaForaTurmaMatricula), value);
				}
			}
		}
		
		/// <summary>
		/// Nullable date, where `null` means no date is set. Managed access uses the nullable
		/// `DateTimeOffset` accessors so `null` survives storage.
		/// </summary>
		private System.DateTimeOffset? _dtLiberacaoMp;

		[WovenProperty]
		public System.DateTimeOffset? DtLiberacaoMp
        {
			get
			{
				if (IsManaged)
				{
					return GetNullableDateTimeOffsetValue(nameof(DtLiberacaoMp));
				}
				else
				{
					return _dtLiberacaoMp;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_dtLiberacaoMp = value;
					RaisePropertyChanged(nameof(DtLiberacaoMp));
				}
				else
				{
					SetNullableDateTimeOffsetValue(nameof(DtLiberacaoMp), value);
				}
			}
		}
		
		/// <summary>
		/// Second nullable date, with the same `null` handling as `DtLiberacaoMp`.
		/// </summary>
		private System.DateTimeOffset? _dtLiberacaoExameFinal;

		[WovenProperty]
		public System.DateTimeOffset? DtLiberacaoExameFinal
        {
			get
			{
				if (IsManaged)
				{
					return GetNullableDateTimeOffsetValue(nameof(DtLiberacaoExameFinal));
				}
				else
				{
					return _dtLiberacaoExameFinal;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_dtLiberacaoExameFinal = value;
					RaisePropertyChanged(nameof(DtLiberacaoExameFinal));
				}
				else
				{
					SetNullableDateTimeOffsetValue(nameof(DtLiberacaoExameFinal), value);
				}
			}
		}
		
		/// <summary>
		/// Boolean flag with the same `false` default as the others.
		/// </summary>
		private bool _snSituacaoExame;

		[WovenProperty]
		public bool SnSituacaoExame
        {
			get
			{
				if (IsManaged)
				{
					return GetBooleanValue(nameof(SnSituacaoExame));
				}
				else
				{
					return _snSituacaoExame;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_snSituacaoExame = value;
					RaisePropertyChanged(nameof(SnSituacaoExame));
				}
				else
				{
					SetBooleanValue(nameof(SnSituacaoExame), value);
				}
			}
		}
		
		/// <summary>
		/// Boolean flag, skipped when `false` and `skipDefaults` is set.
		/// </summary>
		private bool _snFaltouExame;

		[WovenProperty]
		public bool SnFaltouExame
        {
			get
			{
				if (IsManaged)
				{
					return GetBooleanValue(nameof(SnFaltouExame));
				}
				else
				{
					return _snFaltouExame;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_snFaltouExame = value;
					RaisePropertyChanged(nameof(SnFaltouExame));
				}
				else
				{
					SetBooleanValue(nameof(SnFaltouExame), value);
				}
			}
		}
		
		/// <summary>
		/// Nullable number, where `null` is distinct from 0. Managed access goes through the
		/// nullable-double accessors.
		/// </summary>
		private double? _vlExameFinal;

		[WovenProperty]
		public double? VlExameFinal
        {
			get
			{
				if (IsManaged)
				{
					return GetNullableDoubleValue(nameof(VlExameFinal));
				}
				else
				{
					return _vlExameFinal;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_vlExameFinal = value;
					RaisePropertyChanged(nameof(VlExameFinal));
				}
				else
				{
					SetNullableDoubleValue(nameof(VlExameFinal), value);
				}
			}
		}
		
		/// <summary>
		/// String field copied under the same `null` check as the other strings.
		/// </summary>
		private string _dsSituacaoExame;

		[WovenProperty]
		public string DsSituacaoExame
        {
			get
			{
				if (IsManaged)
				{
					return GetStringValue(nameof(DsSituacaoExame));
				}
				else
				{
					return _dsSituacaoExame;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_dsSituacaoExame = value;
					RaisePropertyChanged(nameof(DsSituacaoExame));
				}
				else
				{
					SetStringValue(nameof(DsSituacaoExame), value);
				}
			}
		}
		
		/// <summary>
		/// Activity flag, `false` until set.
		/// </summary>
		private bool _snAtivo;

		[WovenProperty]
		public bool SnAtivo
        {
			get
			{
				if (IsManaged)
				{
					return GetBooleanValue(nameof(SnAtivo));
				}
				else
				{
					return _snAtivo;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_snAtivo = value;
					RaisePropertyChanged(nameof(SnAtivo));
				}
				else
				{
					SetBooleanValue(nameof(SnAtivo), value);
				}
			}
		}
		
        /// <summary>
        /// Helper named by the `Woven` attribute. It casts each incoming `RealmObject` to
        /// `DisciplinaAulaModel`.
        /// </summary>
        private class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            public global::Realms.RealmObject CreateInstance()
            {
                return new global::Core.Models.DisciplinaAulaModel();
            }

            /// <summary>
            /// Writes each backing field through its property while the instance is managed, which
            /// stores it in Realm. The fields are handled one by one in declaration order.
            /// </summary>
            public void CopyToRealm(global::Realms.RealmObject instance, bool update, bool skipDefaults)
            {
                var managedInstance = (global::Core.Models.DisciplinaAulaModel)instance;
                // Example: `skipDefaults` true and `_cdMatricula` = 0 skips this write. With 0 and
                // `skipDefaults` false, or any non-zero value, it is written.
                if (!skipDefaults || managedInstance._cdMatricula != default(int)) {
                    managedInstance.CdMatricula = managedInstance._cdMatricula;
                }
                if (!skipDefaults || managedInstance._cdTurmaEtapa != default(int)) {
                    managedInstance.CdTurmaEtapa = managedInstance._cdTurmaEtapa;
                }
                if (!skipDefaults || managedInstance._cdTurma != default(int)) {
                    managedInstance.CdTurma = managedInstance._cdTurma;
                }
                if (!skipDefaults || managedInstance._cdTurmaMatricula != default(int)) {
                    managedInstance.CdTurmaMatricula = managedInstance._cdTurmaMatricula;
                }
                if (!skipDefaults || managedInstance._nrEtapa != default(int)) {
                    managedInstance.NrEtapa = managedInstance._nrEtapa;
                }
                if (!skipDefaults || managedInstance._cdDisciplina != default(int)) {
                    managedInstance.CdDisciplina = managedInstance._cdDisciplina;
                }
                // `_dsDisciplina` null with `skipDefaults` true is skipped. A value such as "abc"
                // is always written.
                if (!skipDefaults || managedInstance._dsDisciplina != default(string)) {
                    managedInstance.DsDisciplina = managedInstance._dsDisciplina;
                }
                if (!skipDefaults || managedInstance._dsTurma != default(string)) {
                    managedInstance.DsTurma = managedInstance._dsTurma;
                }
                if (!skipDefaults || managedInstance._dsPercentualFrequencia != default(string)) {
                    managedInstance.DsPercentualFrequencia = managedInstance._dsPercentualFrequencia;
                }
                if (!skipDefaults || managedInstance._dsFalta != default(string)) {
                    managedInstance.DsFalta = managedInstance._dsFalta;
                }
                if (!skipDefaults || managedInstance._dsSituacao != default(string)) {
                    managedInstance.DsSituacao = managedInstance._dsSituacao;
                }
                // `false` is skipped under `skipDefaults`. `true` is written either way.
                if (!skipDefaults || managedInstance._snDisciplinaForaTurmaMatricula != default(bool)) {
                    managedInstance.SnDisciplinaForaTurmaMatricula = managedInstance._snDisciplinaForaTurmaMatricula;
                }
                // Both nullable dates are written with no `skipDefaults` check, so a `null` date
                // is stored even when defaults are skipped.
                managedInstance.DtLiberacaoMp = managedInstance._dtLiberacaoMp;
                managedInstance.DtLiberacaoExameFinal = managedInstance._dtLiberacaoExameFinal;
                if (!skipDefaults || managedInstance._snSituacaoExame != default(bool)) {
                    managedInstance.SnSituacaoExame = managedInstance._snSituacaoExame;
                }
                if (!skipDefaults || managedInstance._snFaltouExame != default(bool)) {
                    managedInstance.SnFaltouExame = managedInstance._snFaltouExame;
                }
                // `VlExameFinal` is written unconditionally too, so both `null` and 0 reach Realm.
                managedInstance.VlExameFinal = managedInstance._vlExameFinal;
                if (!skipDefaults || managedInstance._dsSituacaoExame != default(string)) {
                    managedInstance.DsSituacaoExame = managedInstance._dsSituacaoExame;
                }
                // The last flag follows the same `false`-skip rule.
                if (!skipDefaults || managedInstance._snAtivo != default(bool)) {
                    managedInstance.SnAtivo = managedInstance._snAtivo;
                }
            }

            /// <summary>
            /// The class has no primary key, so this reports none: `value` is `null` and the result
            /// is false.
            /// </summary>
            public bool TryGetPrimaryKeyValue(global::Realms.RealmObject instance, out object value)
            {
                value = null;
                return false;
            }
        }

	}
}
