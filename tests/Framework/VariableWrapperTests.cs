using System.Collections.Generic;
using System.Linq;
using Framework.VR.WithDependencies.SOArchitecture.Variables;
using ScriptableObjectArchitecture;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class VariableWrapperTests : EngineTest
    {
        [Fact]
        public void StartRaisesTheValueAndDestroyPutsTheAwakeValueBack()
        {
            var variable = Asset<IntVariable>(v => v.Value = 5);
            var heard = new List<int>();
            variable.Event.AddListener(heard.Add);
            var go = new GameObject("wrapper");
            Add<IntVariableWrapper>(go, ("_var", variable));

            Engine.Step();
            variable.Value = 9;
            Object.Destroy(go);
            Engine.Step();

            Assert.Equal(new[] { 5, 9, 5 }, heard);
            Assert.Equal(5, variable.Value);
        }

        [Fact]
        public void FlagsTurnOffTheRaiseAndTheReset()
        {
            var variable = Asset<StringVariable>(v => v.Value = "a");
            var heard = new List<string>();
            variable.Event.AddListener(heard.Add);
            var go = new GameObject("wrapper");
            Add<StringVariableWrapper>(go, ("_var", variable), ("_raiseOnStart", false), ("_resetValueOnStop", false));

            Engine.Step();
            variable.Value = "b";
            Object.Destroy(go);
            Engine.Step();

            Assert.Equal(new[] { "b" }, heard);
            Assert.Equal("b", variable.Value);
        }

        [Fact]
        public void CollectionGoesBackToItsAwakeItemsOnDestroy()
        {
            var collection = Asset<Collection<string>>(c => { c.Add("a"); c.Add("b"); });
            var go = new GameObject("wrapper");
            Add<StringCollectionWrapper>(go, ("_var", collection));

            Engine.Step();
            collection.Clear();
            collection.Add("c");
            Object.Destroy(go);
            Engine.Step();

            Assert.Equal(new[] { "a", "b" }, collection.ToArray());
        }
    }
}
