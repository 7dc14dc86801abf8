// Stand-in for Behavior Designer (Opsive) SharedVariable and the built-in shared variable types the game uses.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// SetValue casts an object to T and throws on a wrong type; bool, int and float variables
    /// convert implicitly from plain values.
    /// </summary>
    public abstract class SharedVariable
    {
        public string Name { get; set; }

        public abstract void SetValue(object value);
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        protected T mValue;

        public T Value { get { return mValue; } set { mValue = value; } }

        public override void SetValue(object value)
        {
            mValue = (T)value;
        }
    }

    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value) { return new SharedBool { mValue = value }; }
    }

    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value) { return new SharedInt { mValue = value }; }
    }

    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) { return new SharedFloat { mValue = value }; }
    }

    public class SharedString : SharedVariable<string>
    {
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
    }

    public class SharedGameObject : SharedVariable<GameObject>
    {
    }

    public class SharedTransform : SharedVariable<Transform>
    {
    }
}
