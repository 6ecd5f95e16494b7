/*
 * Describes a Realm-persisted task record using the same IsManaged switch as RotinaModel.
 * Unmanaged instances keep values in private fields and raise PropertyChanged when set. Managed
 * instances read and write realm columns named by nameof of each property. It shares the person,
 * client, flag, text and read-state columns with RotinaModel and adds a few fields of its own. No
 * property is marked [PrimaryKey], so the realm does not enforce uniqueness on any of them.
 */
using Newtonsoft.Json;
using Realms;
using System;

namespace Core.Models
{
    public class TarefaModel : RealmObject
    {
        private Int32 _cdTarefa;
        /// <summary>
        /// The managed setter is SetRealmIntegerValue, not the Unique variant RotinaModel uses for
        /// its key. Two stored tasks can therefore both hold CdTarefa 7, and a query on this value
        /// may match more than one.
        /// </summary>
        public Int32 CdTarefa
        {
            // While unmanaged this returns the field, so a newly constructed task reports 0 until
            // CdTarefa is assigned.
            get { return IsManaged ? GetRealmIntegerValue<Int32>(nameof(CdTarefa)) : _cdTarefa; }
            // PropertyChanged is raised here only on the unmanaged branch. A managed write goes
            // directly to realm storage.
            set { if (IsManaged) SetRealmIntegerValue<Int32>(nameof(CdTarefa), value); else { _cdTarefa = value; RaisePropertyChanged(nameof(CdTarefa)); } }
        }
        private Int32 _cdTurma;
        public Int32 CdTurma
        {
            get { return IsManaged ? GetRealmIntegerValue<Int32>(nameof(CdTurma)) : _cdTurma; }
            set { if (IsManaged) SetRealmIntegerValue<Int32>(nameof(CdTurma), value); else { _cdTurma = value; RaisePropertyChanged(nameof(CdTurma)); } }
        }
        /// <summary>
        /// The integer codes and the matching Ds text columns, such as CdDisciplina and
        /// DsDisciplina, are stored independently. Changing one leaves the other as it was.
        /// </summary>
        private Int32 _cdDisciplina;
        public Int32 CdDisciplina
        {
            get { return IsManaged ? GetRealmIntegerValue<Int32>(nameof(CdDisciplina)) : _cdDisciplina; }
            set { if (IsManaged) SetRealmIntegerValue<Int32>(nameof(CdDisciplina), value); else { _cdDisciplina = value; RaisePropertyChanged(nameof(CdDisciplina)); } }
        }

        private Int32 _cdPessoa;
        public Int32 CdPessoa
        {
            get { return IsManaged ? GetRealmIntegerValue<Int32>(nameof(CdPessoa)) : _cdPessoa; }
            set { if (IsManaged) SetRealmIntegerValue<Int32>(nameof(CdPessoa), value); else { _cdPessoa = value; RaisePropertyChanged(nameof(CdPessoa)); } }
        }
        private Int32 _cdResponsavel;
        public Int32 CdResponsavel
        {
            get { return IsManaged ? GetRealmIntegerValue<Int32>(nameof(CdResponsavel)) : _cdResponsavel; }
            set { if (IsManaged) SetRealmIntegerValue<Int32>(nameof(CdResponsavel), value); else { _cdResponsavel = value; RaisePropertyChanged(nameof(CdResponsavel)); } }
        }

        private Int32 _cdCliente;
        public Int32 CdCliente
        {
            get { return IsManaged ? GetRealmIntegerValue<Int32>(nameof(CdCliente)) : _cdCliente; }
            set { if (IsManaged) SetRealmIntegerValue<Int32>(nameof(CdCliente), value); else { _cdCliente = value; RaisePropertyChanged(nameof(CdCliente)); } }
        }

        private Int32 _cdMatricula;
        public Int32 CdMatricula
        {
            get { return IsManaged ? GetRealmIntegerValue<Int32>(nameof(CdMatricula)) : _cdMatricula; }
            set { if (IsManaged) SetRealmIntegerValue<Int32>(nameof(CdMatricula), value); else { _cdMatricula = value; RaisePropertyChanged(nameof(CdMatricula)); } }
        }

        private Boolean _snAtivo;
        public Boolean SnAtivo
        {
            get { return IsManaged ? GetBooleanValue(nameof(SnAtivo)) : _snAtivo; }
            set { if (IsManaged) SetBooleanValue(nameof(SnAtivo), value); else { _snAtivo = value; RaisePropertyChanged(nameof(SnAtivo)); } }
        }

        private String _dsCurso;
        public String DsCurso
        {
            get { return IsManaged ? GetStringValue(nameof(DsCurso)) : _dsCurso; }
            set { if (IsManaged) SetStringValue(nameof(DsCurso), value); else { _dsCurso = value; RaisePropertyChanged(nameof(DsCurso)); } }
        }
        private String _dsTurma;
        public String DsTurma
        {
            get { return IsManaged ? GetStringValue(nameof(DsTurma)) : _dsTurma; }
            set { if (IsManaged) SetStringValue(nameof(DsTurma), value); else { _dsTurma = value; RaisePropertyChanged(nameof(DsTurma)); } }
        }
        private String _dsDisciplina;
        public String DsDisciplina
        {
            get { return IsManaged ? GetStringValue(nameof(DsDisciplina)) : _dsDisciplina; }
            set { if (IsManaged) SetStringValue(nameof(DsDisciplina), value); else { _dsDisciplina = value; RaisePropertyChanged(nameof(DsDisciplina)); } }
        }

        private String _dsProfessor;
        public String DsProfessor
        {
            get { return IsManaged ? GetStringValue(nameof(DsProfessor)) : _dsProfessor; }
            set { if (IsManaged) SetStringValue(nameof(DsProfessor), value); else { _dsProfessor = value; RaisePropertyChanged(nameof(DsProfessor)); } }
        }

        private String _descricaoTarefa;
        /// <summary>
        /// The backing field is _descricaoTarefa, but the managed column is MeTarefa, taken from
        /// nameof(MeTarefa). Renaming the field changes nothing stored, whereas renaming the
        /// property changes the column name.
        /// </summary>
        public String MeTarefa
        {
            get { return IsManaged ? GetStringValue(nameof(MeTarefa)) : _descricaoTarefa; }
            set { if (IsManaged) SetStringValue(nameof(MeTarefa), value); else { _descricaoTarefa = value; RaisePropertyChanged(nameof(MeTarefa)); } }
        }

        private DateTimeOffset _dtPrazoEntrega;
        /// <summary>
        /// This is non-nullable, so a task without a deadline cannot be marked with null. It reads
        /// back as default(DateTimeOffset), the earliest representable value, which sorts before
        /// any real deadline.
        /// </summary>
        public DateTimeOffset DtPrazoEntrega
        {
            get { return IsManaged ? GetDateTimeOffsetValue(nameof(DtPrazoEntrega)) : _dtPrazoEntrega; }
            set { if (IsManaged) SetDateTimeOffsetValue(nameof(DtPrazoEntrega), value); else { _dtPrazoEntrega = value; RaisePropertyChanged(nameof(DtPrazoEntrega)); } }
        }
        /// <summary>
        /// A value left unset is default(DateTimeOffset).
        /// </summary>
        private DateTimeOffset _dtRecebido;
        public DateTimeOffset DtRecebido
        {
            get { return IsManaged ? GetDateTimeOffsetValue(nameof(DtRecebido)) : _dtRecebido; }
            set { if (IsManaged) SetDateTimeOffsetValue(nameof(DtRecebido), value); else { _dtRecebido = value; RaisePropertyChanged(nameof(DtRecebido)); } }
        }

        /// <summary>
        /// Null is a valid stored value.
        /// Keeping the names DtRecebido, DtLido and SnLido the same as in RotinaModel lets both
        /// types be read the same way by name.
        /// </summary>
        private DateTimeOffset? _dtLido;
        public DateTimeOffset? DtLido
        {
            get { return IsManaged ? GetNullableDateTimeOffsetValue(nameof(DtLido)) : _dtLido; }
            set { if (IsManaged) SetNullableDateTimeOffsetValue(nameof(DtLido), value); else { _dtLido = value; RaisePropertyChanged(nameof(DtLido)); } }
        }
        private Boolean _snLido;
        /// <summary>
        /// As with DtLido, nothing here keeps the two in step. A task with SnLido false can still
        /// carry a DtLido value if a caller set one.
        /// </summary>
        public Boolean SnLido
        {
            get { return IsManaged ? GetBooleanValue(nameof(SnLido)) : _snLido; }
            set { if (IsManaged) SetBooleanValue(nameof(SnLido), value); else { _snLido = value; RaisePropertyChanged(nameof(SnLido)); } }
        }
    }
}
