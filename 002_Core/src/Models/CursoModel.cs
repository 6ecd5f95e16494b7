/*
 * Holds one course record that works both as a plain in-memory object and as a Realm-stored
 * object. Each property reads `IsManaged`: while it is false, values live in the private backing
 * fields and the setter raises a change notification itself. Once the object is managed, reads and
 * writes go to the Realm accessors instead. The nested `RealmHelper` connects the two states: it
 * creates instances, copies the backing fields into Realm storage, and reports `CdCurso` as the
 * primary key.
 */
using Realms;

namespace Core.Models
{
    /// <summary>
    /// The attribute points Realm at the nested `RealmHelper`, which supplies construction, field
    /// copying and primary-key lookup for this class.
    /// </summary>
    [Woven(typeof(RealmHelper))]
    public class CursoModel : RealmObject
    {
		/// <summary>
		/// Read and written only while the object is unmanaged. After that, `CopyToRealm` and
		/// `TryGetPrimaryKeyValue` still see whatever value was set before attaching.
		/// </summary>
		private int _cdCurso;

		/// <summary>
		/// `CdCurso` is the primary key. Its managed setter calls `SetRealmIntegerValueUnique`
		/// rather than a plain setter, so writes to it go through a separate path.
		/// </summary>
		[PrimaryKey]
		[WovenProperty]
        public int CdCurso
        {
			get
			{
				if (IsManaged)
				{
					// `GetRealmIntegerValue<int>` result is cast back to `int` before returning.
					return (int)GetRealmIntegerValue<int>(nameof(CdCurso));
				}
				else
				{
					return _cdCurso;
				}
			}
			set
			{
				// Unmanaged writes raise `PropertyChanged` here. The managed branch hands the
				// write to Realm and raises nothing in this code.
				if (!IsManaged)
				{
					_cdCurso = value;
					RaisePropertyChanged(nameof(CdCurso));
				}
				else
				{
					SetRealmIntegerValueUnique<int>(nameof(CdCurso), (value));
				}
			}
		}
		
		/// <summary>
		/// Holds the related client while unmanaged. It is `null` until assigned, and `CopyToRealm`
		/// adds it to the Realm before linking it.
		/// </summary>
		private ClienteModel _objCliente;

		[WovenProperty]
		public ClienteModel ObjCliente
        {
			get
			{
				if (IsManaged)
				{
					return GetObjectValue<ClienteModel>(nameof(ObjCliente));
				}
				else
				{
					return _objCliente;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_objCliente = value;
					RaisePropertyChanged(nameof(ObjCliente));
				}
				else
				{
					// Stores a link to the client object rather than a copy of its fields.
					SetObjectValue(nameof(ObjCliente), value);
				}
			}
		}
		
		private string _dsCurso;

		[WovenProperty]
		public string DsCurso
        {
			get
			{
				if (IsManaged)
				{
					return GetStringValue(nameof(DsCurso));
				}
				else
				{
					return _dsCurso;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_dsCurso = value;
					RaisePropertyChanged(nameof(DsCurso));
				}
				else
				{
					SetStringValue(nameof(DsCurso), value);
				}
			}
		}
		
		private string _dsGrau;

		[WovenProperty]
		public string DsGrau
        {
			get
			{
				if (IsManaged)
				{
					return GetStringValue(nameof(DsGrau));
				}
				else
				{
					return _dsGrau;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_dsGrau = value;
					RaisePropertyChanged(nameof(DsGrau));
				}
				else
				{
					SetStringValue(nameof(DsGrau), value);
				}
			}
		}
		
		private string _dsLinkCurso;

		[WovenProperty]
		public string DsLinkCurso
        {
			get
			{
				if (IsManaged)
				{
					return GetStringValue(nameof(DsLinkCurso));
				}
				else
				{
					return _dsLinkCurso;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_dsLinkCurso = value;
					RaisePropertyChanged(nameof(DsLinkCurso));
				}
				else
				{
					SetStringValue(nameof(DsLinkCurso), value);
				}
			}
		}
		
		private string _dsLinkImagem;

		[WovenProperty]
		public string DsLinkImagem
        {
			get
			{
				if (IsManaged)
				{
					return GetStringValue(nameof(DsLinkImagem));
				}
				else
				{
					return _dsLinkImagem;
				}
			}
			set
			{
				if (!IsManaged)
				{
					_dsLinkImagem = value;
					RaisePropertyChanged(nameof(DsLinkImagem));
				}
				else
				{
					SetStringValue(nameof(DsLinkImagem), value);
				}
			}
		}
		
		/// <summary>
		/// Defaults to `false`, so with `skipDefaults` set an inactive course is never written by
		/// `CopyToRealm`.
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
        /// Per-class helper named by the `Woven` attribute. It casts each incoming `RealmObject` to
        /// `CursoModel`, so passing any other type throws `InvalidCastException`.
        /// </summary>
        private class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            public global::Realms.RealmObject CreateInstance()
            {
                return new global::Core.Models.CursoModel();
            }

            /// <summary>
            /// Moves values from the backing fields into Realm storage. The setters take their
            /// managed branch here, which requires the instance to already have a `Realm`.
            /// </summary>
            public void CopyToRealm(global::Realms.RealmObject instance, bool update, bool skipDefaults)
            {
                var managedInstance = (global::Core.Models.CursoModel)instance;
                // The client is added first, using the same `update` flag, so the link set next
                // refers to a stored object. A `null` client skips the add and is then linked as
                // `null`.
                if (managedInstance._objCliente != null) {
                    managedInstance.Realm.Add(managedInstance._objCliente, update);
                }
                // Assigned whether or not `skipDefaults` is set.
                managedInstance.ObjCliente = managedInstance._objCliente;
                // `skipDefaults` true with `_dsCurso` null skips the write. With `skipDefaults`
                // false, `null` is written.
                if (!skipDefaults || managedInstance._dsCurso != default(string)) {
                    managedInstance.DsCurso = managedInstance._dsCurso;
                }
                if (!skipDefaults || managedInstance._dsGrau != default(string)) {
                    managedInstance.DsGrau = managedInstance._dsGrau;
                }
                if (!skipDefaults || managedInstance._dsLinkCurso != default(string)) {
                    managedInstance.DsLinkCurso = managedInstance._dsLinkCurso;
                }
                if (!skipDefaults || managedInstance._dsLinkImagem != default(string)) {
                    managedInstance.DsLinkImagem = managedInstance._dsLinkImagem;
                }
                if (!skipDefaults || managedInstance._snAtivo != default(bool)) {
                    managedInstance.SnAtivo = managedInstance._snAtivo;
                }
            }

            /// <summary>
            /// Reads `CdCurso` through the property: the backing field when unmanaged, Realm
            /// storage otherwise. It always reports success, so an unset key comes back as 0.
            /// </summary>
            public bool TryGetPrimaryKeyValue(global::Realms.RealmObject instance, out object value)
            {
                var managedInstance = (global::Core.Models.CursoModel)instance;
                value = managedInstance.CdCurso;
                return true;
            }
        }

	}
}
