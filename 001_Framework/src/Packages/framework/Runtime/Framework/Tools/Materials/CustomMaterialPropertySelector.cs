/*
 * Abstract subclass of CustomMaterialProperties requiring derived types to implement
 * SetPropertyByName, taking one string.
 */
using UnityEngine;
using Framework.Tools.Materials;

namespace Packages.framework.Runtime.Framework.Tools.Materials
{
    public abstract class CustomMaterialPropertySelector : CustomMaterialProperties
    {
        public abstract void SetPropertyByName(string name);
    }
}
