// Stand-in for Anti-Cheat Toolkit (CodeStage) ObscuredFloat: a float whose bits are kept XOR-ed with a random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Holds the float's 32-bit pattern XOR-ed with a key drawn on each assignment; -- decodes,
    /// subtracts one and re-encodes under a new key.
    /// </summary>
    [Serializable]
    public struct ObscuredFloat
    {
        int m_cryptoKey;
        int m_hiddenValue;

        ObscuredFloat(float value)
        {
            m_cryptoKey = Random.Shared.Next(int.MinValue, int.MaxValue);
            m_hiddenValue = BitConverter.SingleToInt32Bits(value) ^ m_cryptoKey;
        }

        float Decrypt()
        {
            return BitConverter.Int32BitsToSingle(m_hiddenValue ^ m_cryptoKey);
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.Decrypt();
        }

        public static ObscuredFloat operator --(ObscuredFloat input)
        {
            return new ObscuredFloat(input.Decrypt() - 1f);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat && ((ObscuredFloat)obj).Decrypt() == Decrypt();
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
