// Stand-in for the Realm .NET package, pre-10 API (not served here): the object base class, the
// attributes and the weaver's helper interface, with only the members Core's models call.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Realms
{
    /// <summary>
    /// Base of every stored model. One stored object is one CLR instance: queries, Find and links
    /// hand out that instance. A plain auto-property model keeps its values in its own properties;
    /// a hand-woven model (getters that call Get*Value when IsManaged) gets its values copied into
    /// a per-object table when it is added, and its accessors then read and write that table.
    /// </summary>
    public class RealmObject : INotifyPropertyChanged
    {
        internal RealmStore _store;
        internal Realm _realm;
        internal long _id;
        internal bool _detached;
        internal readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>True once added to (or loaded from) a realm; stays true after Remove, as in Realm.</summary>
        public bool IsManaged => _store != null;

        /// <summary>The realm instance that added or loaded this object; null while unmanaged.</summary>
        public Realm Realm => _realm;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        T GetValue<T>(string name)
        {
            lock (_values)
                return _values.TryGetValue(name, out var v) && v != null ? (T)v : default;
        }

        void SetValue(string name, object value)
        {
            bool changed;
            lock (_values)
            {
                changed = !_values.TryGetValue(name, out var old) || !Equals(old, value);
                _values[name] = value;
            }
            if (changed)
                RaisePropertyChanged(name);
        }

        /// <summary>Seeds the value table without notifying (on add and on load).</summary>
        internal void SeedValue(string name, object value)
        {
            lock (_values) _values[name] = value;
        }

        protected string GetStringValue(string propertyName) => GetValue<string>(propertyName);
        protected void SetStringValue(string propertyName, string value) => SetValue(propertyName, value);
        protected bool GetBooleanValue(string propertyName) => GetValue<bool>(propertyName);
        protected void SetBooleanValue(string propertyName, bool value) => SetValue(propertyName, value);
        protected DateTimeOffset GetDateTimeOffsetValue(string propertyName) => GetValue<DateTimeOffset>(propertyName);
        protected void SetDateTimeOffsetValue(string propertyName, DateTimeOffset value) => SetValue(propertyName, value);
        protected DateTimeOffset? GetNullableDateTimeOffsetValue(string propertyName) => GetValue<DateTimeOffset?>(propertyName);
        protected void SetNullableDateTimeOffsetValue(string propertyName, DateTimeOffset? value) => SetValue(propertyName, value);
        protected double? GetNullableDoubleValue(string propertyName) => GetValue<double?>(propertyName);
        protected void SetNullableDoubleValue(string propertyName, double? value) => SetValue(propertyName, value);

        protected RealmInteger<T> GetRealmIntegerValue<T>(string propertyName)
            where T : struct, IComparable<T>, IFormattable =>
            new RealmInteger<T>(GetValue<T>(propertyName));

        protected void SetRealmIntegerValue<T>(string propertyName, T value)
            where T : struct, IComparable<T>, IFormattable =>
            SetValue(propertyName, value);

        /// <summary>The primary-key setter: another stored object of this type with the same key is rejected.</summary>
        protected void SetRealmIntegerValueUnique<T>(string propertyName, T value)
            where T : struct, IComparable<T>, IFormattable
        {
            if (Equals(GetValue<T>(propertyName), value))
                return;
            if (_store != null && !_detached)
                _store.CheckKeyFree(GetType(), value, this);
            SetValue(propertyName, value);
            _store?.KeysChanged(GetType());
        }

        protected T GetObjectValue<T>(string propertyName) where T : RealmObject => GetValue<T>(propertyName);

        /// <summary>Setting an unmanaged object on a managed one adds it to the same realm, as Realm does.</summary>
        protected void SetObjectValue<T>(string propertyName, T value) where T : RealmObject
        {
            if (value != null && _store != null && !_detached && (value._store == null || value._detached))
                value = (T)_store.Add(value, false, _realm);
            SetValue(propertyName, value);
        }
    }

    /// <summary>An integer column as the woven accessors read it; converts implicitly to T.</summary>
    public readonly struct RealmInteger<T> where T : struct, IComparable<T>, IFormattable
    {
        readonly T _value;

        internal RealmInteger(T value) { _value = value; }

        public static implicit operator T(RealmInteger<T> i) => i._value;

        public override string ToString() => _value.ToString();
    }

    /// <summary>The key Find looks up and Add checks for duplicates.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PrimaryKeyAttribute : Attribute { }

    /// <summary>The property is not stored: it is lost on reload.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IgnoredAttribute : Attribute { }

    /// <summary>Marks a hand-woven class and names its helper (in Realms, as the models import only it).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class WovenAttribute : Attribute
    {
        public WovenAttribute(Type helperType) { HelperType = helperType; }

        public Type HelperType { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class WovenPropertyAttribute : Attribute { }
}

namespace Realms.Weaving
{
    /// <summary>
    /// What the weaver generates per class. The store does not need it: it reads an unmanaged
    /// object through its public properties before managing it, which covers both model shapes.
    /// </summary>
    public interface IRealmObjectHelper
    {
        RealmObject CreateInstance();

        void CopyToRealm(RealmObject instance, bool update, bool skipDefaults);

        bool TryGetPrimaryKeyValue(RealmObject instance, out object value);
    }
}
