/*
 * Defines a Realm-persisted record in which every property branches on IsManaged. Before the
 * object is added to a realm, getters and setters use the private backing fields, and setters
 * raise PropertyChanged themselves. Once it is managed, each property reads and writes the realm's
 * stored value under its own name, taken from nameof. CdRotina is the primary key, so a realm
 * holds at most one record per value. The other members are plain scalar columns (integer codes,
 * flags, text and dates), and DtLido is the only nullable one.
 */
using Newtonsoft.Json;
using Realms;
using System;

namespace Core.Models
{
    public class RotinaModel : RealmObject
    {
        //Rotina
        private Int32 _cdRotina;
        /// <summary>
        /// Because this is the [PrimaryKey], its managed setter uses SetRealmIntegerValueUnique,
        /// while every other integer property uses SetRealmIntegerValue. Give it a value before
        /// adding the object: left unset it is 0, and a second unset record would also have key 0
        /// and collide with the first.
        /// </summary>
        [PrimaryKey]
        public Int32 CdRotina
        {
            // The nameof string is the stored column name, so renaming the property also renames
            // the column the managed branch reads. The backing field name plays no part once the
            // object is managed.
            get { return IsManaged ? GetRealmIntegerValue<Int32>(nameof(CdRotina)) : _cdRotina; }
            // Only the unmanaged branch calls RaisePropertyChanged directly. On the managed branch
            // the value goes straight to realm storage.
            set { if (IsManaged) SetRealmIntegerValueUnique<Int32>(nameof(CdRotina), value); else { _cdRotina = value; RaisePropertyChanged(nameof(CdRotina)); } }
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

        private String _dsProfessor;
        public String DsProfessor
        {
            get { return IsManaged ? GetStringValue(nameof(DsProfessor)) : _dsProfessor; }
            set { if (IsManaged) SetStringValue(nameof(DsProfessor), value); else { _dsProfessor = value; RaisePropertyChanged(nameof(DsProfessor)); } }
        }

        private DateTimeOffset _dtRotina;
        public DateTimeOffset DtRotina
        {
            get { return IsManaged ? GetDateTimeOffsetValue(nameof(DtRotina)) : _dtRotina; }
            set { if (IsManaged) SetDateTimeOffsetValue(nameof(DtRotina), value); else { _dtRotina = value; RaisePropertyChanged(nameof(DtRotina)); } }
        }

        private String _meDescricaoAtividadeOpcao;
        public String MeDescricaoAtividadeOpcao
        {
            get { return IsManaged ? GetStringValue(nameof(MeDescricaoAtividadeOpcao)) : _meDescricaoAtividadeOpcao; }
            set { if (IsManaged) SetStringValue(nameof(MeDescricaoAtividadeOpcao), value); else { _meDescricaoAtividadeOpcao = value; RaisePropertyChanged(nameof(MeDescricaoAtividadeOpcao)); } }
        }

        private String _meDescricaodetalhe;
        public String MeDescricaoDetalhe
        {
            // The backing field differs in case from the property, and that has no effect: the
            // managed column is keyed by nameof(MeDescricaoDetalhe), and _meDescricaodetalhe is
            // only used while the object is unmanaged.
            get { return IsManaged ? GetStringValue(nameof(MeDescricaoDetalhe)) : _meDescricaodetalhe; }
            set { if (IsManaged) SetStringValue(nameof(MeDescricaoDetalhe), value); else { _meDescricaodetalhe = value; RaisePropertyChanged(nameof(MeDescricaoDetalhe)); } }
        }

        private DateTimeOffset _dtRecebido;
        public DateTimeOffset DtRecebido
        {
            get { return IsManaged ? GetDateTimeOffsetValue(nameof(DtRecebido)) : _dtRecebido; }
            set { if (IsManaged) SetDateTimeOffsetValue(nameof(DtRecebido), value); else { _dtRecebido = value; RaisePropertyChanged(nameof(DtRecebido)); } }
        }

        private DateTimeOffset? _dtLido;
        /// <summary>
        /// This is nullable, so a record that has not been read can hold null here. DtRecebido, by
        /// contrast, cannot hold null and always carries some DateTimeOffset.
        /// </summary>
        public DateTimeOffset? DtLido
        {
            get { return IsManaged ? GetNullableDateTimeOffsetValue(nameof(DtLido)) : _dtLido; }
            set { if (IsManaged) SetNullableDateTimeOffsetValue(nameof(DtLido), value); else { _dtLido = value; RaisePropertyChanged(nameof(DtLido)); } }
        }

        private Boolean _snLido;
        /// <summary>
        /// Nothing in this class ties SnLido to DtLido. Setting SnLido to true leaves DtLido null
        /// until it is assigned separately, so code that marks a record read has to set both.
        /// </summary>
        public Boolean SnLido
        {
            get { return IsManaged ? GetBooleanValue(nameof(SnLido)) : _snLido; }
            set { if (IsManaged) SetBooleanValue(nameof(SnLido), value); else { _snLido = value; RaisePropertyChanged(nameof(SnLido)); } }
        }
    }
}
