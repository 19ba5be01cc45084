// Stand-in for the ScriptableObject-Architecture package: variables, references (constant or variable) and collections.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ScriptableObjectArchitecture
{
    [Serializable] public class BoolEvent : UnityEvent<bool> { }
    [Serializable] public class FloatEvent : UnityEvent<float> { }
    [Serializable] public class IntEvent : UnityEvent<int> { }
    [Serializable] public class StringEvent : UnityEvent<string> { }
    [Serializable] public class GameObjectEvent : UnityEvent<GameObject> { }
    [Serializable] public class Vector2Event : UnityEvent<Vector2> { }
    [Serializable] public class Vector3Event : UnityEvent<Vector3> { }
    [Serializable] public class Vector4Event : UnityEvent<Vector4> { }

    public abstract class BaseVariable<T> : ScriptableObject
    {
        [SerializeField]
        private T _value;

        public T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }
                _value = value;
                OnValueChanged(value);
            }
        }

        protected virtual void OnValueChanged(T value)
        {
        }
    }

    /// <summary>
    /// Its Event is raised with the new value whenever the value changes.
    /// </summary>
    public abstract class BaseVariable<T, TEvent> : BaseVariable<T> where TEvent : UnityEvent<T>
    {
        [SerializeField]
        private TEvent _event;

        public TEvent Event => _event;

        protected override void OnValueChanged(T value)
        {
            _event?.Invoke(value);
        }
    }

    public class BoolVariable : BaseVariable<bool, BoolEvent> { }
    public class FloatVariable : BaseVariable<float, FloatEvent> { }
    public class IntVariable : BaseVariable<int, IntEvent> { }
    public class StringVariable : BaseVariable<string, StringEvent> { }
    public class GameObjectVariable : BaseVariable<GameObject, GameObjectEvent> { }
    public class Vector2Variable : BaseVariable<Vector2, Vector2Event> { }
    public class Vector3Variable : BaseVariable<Vector3, Vector3Event> { }
    public class Vector4Variable : BaseVariable<Vector4, Vector4Event> { }

    /// <summary>
    /// Reads and writes its own constant, or the shared variable it points to.
    /// </summary>
    [Serializable]
    public abstract class BaseReference<TBase, TVariable> where TVariable : BaseVariable<TBase>
    {
        [SerializeField]
        private bool _useConstant = true;
        [SerializeField]
        private TBase _constantValue;
        [SerializeField]
        private TVariable _variable;

        protected BaseReference()
        {
        }

        protected BaseReference(TBase value)
        {
            _constantValue = value;
        }

        public bool UseConstant
        {
            get => _useConstant;
            set => _useConstant = value;
        }

        public TVariable Variable
        {
            get => _variable;
            set => _variable = value;
        }

        public TBase Value
        {
            get => _useConstant ? _constantValue : _variable.Value;
            set
            {
                if (_useConstant)
                {
                    _constantValue = value;
                }
                else
                {
                    _variable.Value = value;
                }
            }
        }
    }

    [Serializable]
    public sealed class BoolReference : BaseReference<bool, BoolVariable>
    {
        public BoolReference() : base() { }
        public BoolReference(bool value) : base(value) { }
    }

    [Serializable]
    public sealed class IntReference : BaseReference<int, IntVariable>
    {
        public IntReference() : base() { }
        public IntReference(int value) : base(value) { }
    }

    [Serializable]
    public sealed class StringReference : BaseReference<string, StringVariable>
    {
        public StringReference() : base() { }
        public StringReference(string value) : base(value) { }
    }

    /// <summary>
    /// A list held in an asset.
    /// </summary>
    public class Collection<T> : ScriptableObject, IEnumerable<T>
    {
        [SerializeField]
        private List<T> _list = new List<T>();

        public int Count => _list.Count;

        public T this[int index]
        {
            get => _list[index];
            set => _list[index] = value;
        }

        public void Add(T item)
        {
            _list.Add(item);
        }

        public void Clear()
        {
            _list.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
