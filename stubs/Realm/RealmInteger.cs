// Replacement of the Realm database: RealmInteger<T>, the integer wrapper the woven accessors pass.
using System;

namespace Realms
{
    /// <summary>
    /// Unlike Realm's RealmInteger, this stub has no Increment or Decrement.
    /// </summary>
    public struct RealmInteger<T> : IEquatable<RealmInteger<T>> where T : struct
    {
        private readonly T m_Value;

        private RealmInteger(T _Value) { m_Value = _Value; }

        public static implicit operator T(RealmInteger<T> _Integer) => _Integer.m_Value;
        public static implicit operator RealmInteger<T>(T _Value) => new RealmInteger<T>(_Value);

        public bool Equals(RealmInteger<T> _Other) => m_Value.Equals(_Other.m_Value);
        public override bool Equals(object _Obj) => _Obj is RealmInteger<T> other && Equals(other);
        public override int GetHashCode() => m_Value.GetHashCode();
        public override string ToString() => m_Value.ToString();
    }
}
