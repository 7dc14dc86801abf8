// Stand-in for Anti-Cheat Toolkit (CodeStage) ObscuredString: a string whose characters are kept XOR-ed with a random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Keeps each char XOR-ed with one random non-zero key. Null converts to null in both
    /// directions, and == compares the decoded strings, so two nulls are equal.
    /// </summary>
    [Serializable]
    public sealed class ObscuredString
    {
        readonly char m_cryptoKey;
        readonly char[] m_hiddenValue;

        ObscuredString(string value)
        {
            m_cryptoKey = (char)Random.Shared.Next(1, char.MaxValue);
            m_hiddenValue = value.ToCharArray();
            for (int i = 0; i < m_hiddenValue.Length; i++) m_hiddenValue[i] ^= m_cryptoKey;
        }

        string Decrypt()
        {
            char[] chars = new char[m_hiddenValue.Length];
            for (int i = 0; i < chars.Length; i++) chars[i] = (char)(m_hiddenValue[i] ^ m_cryptoKey);
            return new string(chars);
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return ReferenceEquals(value, null) ? null : value.Decrypt();
        }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            return (string)a == (string)b;
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return (string)a != (string)b;
        }

        public override bool Equals(object obj)
        {
            ObscuredString other = obj as ObscuredString;
            return !ReferenceEquals(other, null) && Decrypt() == other.Decrypt();
        }

        public override int GetHashCode()
        {
            return Decrypt().GetHashCode();
        }

        public override string ToString()
        {
            return Decrypt();
        }
    }
}
