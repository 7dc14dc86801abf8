// Stand-in for Anti-Cheat Toolkit (CodeStage) ObscuredInt: an int kept XOR-ed with a random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Holds the int XOR-ed with a key drawn on each assignment; ++ decodes, adds one and
    /// re-encodes with a new key.
    /// </summary>
    [Serializable]
    public struct ObscuredInt
    {
        int m_cryptoKey;
        int m_hiddenValue;

        ObscuredInt(int value)
        {
            m_cryptoKey = Random.Shared.Next(int.MinValue, int.MaxValue);
            m_hiddenValue = value ^ m_cryptoKey;
        }

        int Decrypt()
        {
            return m_hiddenValue ^ m_cryptoKey;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Decrypt();
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return new ObscuredInt(input.Decrypt() + 1);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt && ((ObscuredInt)obj).Decrypt() == Decrypt();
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
