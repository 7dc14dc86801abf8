// Stand-in for Anti-Cheat Toolkit (CodeStage) ObscuredBool: a bool kept as an int XOR-ed with a random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Holds 0 or 1 XOR-ed with a key drawn anew on each assignment; equality and hashing use the
    /// decoded bool.
    /// </summary>
    [Serializable]
    public struct ObscuredBool
    {
        int m_cryptoKey;
        int m_hiddenValue;

        ObscuredBool(bool value)
        {
            m_cryptoKey = Random.Shared.Next(int.MinValue, int.MaxValue);
            m_hiddenValue = (value ? 1 : 0) ^ m_cryptoKey;
        }

        bool Decrypt()
        {
            return (m_hiddenValue ^ m_cryptoKey) != 0;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.Decrypt();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredBool && ((ObscuredBool)obj).Decrypt() == Decrypt();
        }

        public override int GetHashCode()
        {
            return Decrypt().GetHashCode();
        }

        public override string ToString()
        {
            return Decrypt().ToString();
        }
    }
}
