/*
 * Concrete wrappers for eight value types. Each pairs the type with its UnityEvent subclass, which
 * meets the TEvent : UnityEvent<T> constraint and gives Unity a non-generic component to add.
 */
using UnityEngine;
using UnityEngine.Events;
using ScriptableObjectArchitecture;

namespace Framework.VR.WithDependencies.SOArchitecture.Variables
{
    public class BoolVariableWrapper : AbstractVariableWrapper<bool, BoolEvent> { }
    public class FloatVariableWrapper : AbstractVariableWrapper<float, FloatEvent> { }
    public class GameObjectVariableWrapper : AbstractVariableWrapper<GameObject, GameObjectEvent> { }
    public class IntVariableWrapper : AbstractVariableWrapper<int, IntEvent> { }
    public class StringVariableWrapper : AbstractVariableWrapper<string, StringEvent> { }
    public class Vector2VariableWrapper : AbstractVariableWrapper<Vector2, Vector2Event> { }
    public class Vector3VariableWrapper : AbstractVariableWrapper<Vector3, Vector3Event> { }
    public class Vector4VariableWrapper : AbstractVariableWrapper<Vector4, Vector4Event> { }
}
