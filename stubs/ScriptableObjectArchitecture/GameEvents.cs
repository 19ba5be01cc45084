// Stand-in for the ScriptableObject-Architecture package: game events (untyped and typed) and their listeners.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ScriptableObjectArchitecture
{
    public abstract class GameEventBase : ScriptableObject
    {
        private readonly List<Action> _actions = new List<Action>();

        public void Raise()
        {
            foreach (var action in _actions.ToArray())
            {
                action();
            }
        }

        public void AddListener(Action action)
        {
            if (!_actions.Contains(action))
            {
                _actions.Add(action);
            }
        }

        public void RemoveListener(Action action)
        {
            _actions.Remove(action);
        }
    }

    /// <summary>
    /// Raising with a value reaches the typed listeners, then the untyped ones.
    /// </summary>
    public abstract class GameEventBase<T> : GameEventBase
    {
        private readonly List<Action<T>> _typedActions = new List<Action<T>>();

        public void Raise(T value)
        {
            foreach (var action in _typedActions.ToArray())
            {
                action(value);
            }
            Raise();
        }

        public void AddListener(Action<T> action)
        {
            if (!_typedActions.Contains(action))
            {
                _typedActions.Add(action);
            }
        }

        public void RemoveListener(Action<T> action)
        {
            _typedActions.Remove(action);
        }
    }

    public sealed class GameEvent : GameEventBase
    {
    }

    public sealed class BoolGameEvent : GameEventBase<bool>
    {
    }

    public sealed class FloatGameEvent : GameEventBase<float>
    {
    }

    public sealed class IntGameEvent : GameEventBase<int>
    {
    }

    public sealed class StringGameEvent : GameEventBase<string>
    {
    }

    public sealed class Vector2GameEvent : GameEventBase<Vector2>
    {
    }

    public sealed class Vector3GameEvent : GameEventBase<Vector3>
    {
    }

    public sealed class Vector4GameEvent : GameEventBase<Vector4>
    {
    }

    public sealed class GameObjectGameEvent : GameEventBase<GameObject>
    {
    }

    /// <summary>
    /// Invokes its response whenever its event is raised, while it is enabled.
    /// </summary>
    public sealed class GameEventListener : MonoBehaviour
    {
        [SerializeField]
        private GameEvent _event;
        [SerializeField]
        private UnityEvent _response;

        public GameEvent Event
        {
            get => _event;
            set => _event = value;
        }

        public UnityEvent Response => _response;

        private void OnEnable()
        {
            if (_event != null)
            {
                _event.AddListener(OnEventRaised);
            }
        }

        private void OnDisable()
        {
            if (_event != null)
            {
                _event.RemoveListener(OnEventRaised);
            }
        }

        private void OnEventRaised()
        {
            _response.Invoke();
        }
    }

    public abstract class BaseGameEventListener<TType, TEvent, TResponse> : MonoBehaviour
        where TEvent : GameEventBase<TType>
        where TResponse : UnityEvent<TType>
    {
        [SerializeField]
        private TEvent _event;
        [SerializeField]
        private TResponse _response;

        public TEvent Event
        {
            get => _event;
            set => _event = value;
        }

        public TResponse Response => _response;

        private void OnEnable()
        {
            if (_event != null)
            {
                _event.AddListener(OnEventRaised);
            }
        }

        private void OnDisable()
        {
            if (_event != null)
            {
                _event.RemoveListener(OnEventRaised);
            }
        }

        private void OnEventRaised(TType value)
        {
            _response.Invoke(value);
        }
    }
}
