/*
 * Carries an interface Type for a serialized field, as SpawnManager uses it on its Object fields,
 * and only stores that type.
 */
using System;
using UnityEngine;

namespace Framework.PropertyAttributes
{
    // use like this: [RequireInterface(typeof(ISomething))] public GameObject myObjectWithInterface;
    public class RequireInterfaceAttribute : PropertyAttribute
    {
        public readonly Type type;

        public RequireInterfaceAttribute(Type type)
        {
            this.type = type;
        }
    }
}
