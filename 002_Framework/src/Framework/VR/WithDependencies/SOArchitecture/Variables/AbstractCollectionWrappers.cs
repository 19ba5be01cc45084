/*
 * Closes the generic collection wrapper over five element types, because Unity cannot add a
 * generic MonoBehaviour to a GameObject as a component.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace Framework.VR.WithDependencies.SOArchitecture.Variables
{
    public class GameObjectCollectionWrapper : AbstractCollectionWrapper<GameObject> { }
    public class StringCollectionWrapper : AbstractCollectionWrapper<string> { }
    public class Vector2CollectionWrapper : AbstractCollectionWrapper<Vector2> { }
    public class Vector3CollectionWrapper : AbstractCollectionWrapper<Vector3> { }
    public class Vector4CollectionWrapper : AbstractCollectionWrapper<Vector4> { }
}
