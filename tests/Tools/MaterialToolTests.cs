/*
 * Tests the material tools on renderers and materials made in code. The colour, texture and
 * gradient selectors write into a renderer's property block, the swapper and swap helper replace
 * materials by slot, and an animator drives a float property. ColorOf reads the block for material
 * index 0, and Named makes a named Standard-shader material to compare against.
 */
using System.Collections.Generic;
using Framework.Tools.Materials;
using Framework.Utils;
using UnityEngine;
using Xunit;

namespace Tests.Tools
{
    public class MaterialToolTests : EngineTest
    {
        private static Color ColorOf(Renderer renderer, string property)
        {
            var block = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(block, 0);
            return block.GetColor(Shader.PropertyToID(property));
        }

        private static Material Named(string name)
        {
            return new Material(Shader.Find("Standard")) { name = name };
        }

        [Fact]
        public void SelectorsWriteTheChosenValuesIntoOneSharedPropertyBlock()
        {
            var car = new GameObject("car");
            var renderer = car.AddComponent<MeshRenderer>();
            var paint = Add<CustomMaterialColorSelector>(car, ("_renderer", renderer), ("_applyDefaultValuesOnEnable", true), ("_defaultChoice", "Red"),
                ("_colorSelection", new List<CustomMaterialColorSelector.MaterialChoice>
                {
                    new CustomMaterialColorSelector.MaterialChoice { Name = "Red", Color = Color.red },
                    new CustomMaterialColorSelector.MaterialChoice { Name = "Blue", Color = Color.blue },
                }));
            var logo = new Texture2D(1, 1);
            Add<CustomMaterialTextureSelector>(car, ("_renderer", renderer), ("_applyDefaultValuesOnEnable", true), ("_defaultChoice", "Logo"),
                ("_textureSelection", new List<CustomMaterialTextureSelector.MaterialChoice> { new CustomMaterialTextureSelector.MaterialChoice { Name = "Logo", Texture = logo } }));
            // Because defaults apply on enable, red shows as soon as the selector is added.
            Assert.Equal(Color.red, ColorOf(renderer, "_BaseColor"));

            // The unknown name changes nothing, so the colour stays blue. The texture from the
            // other selector is still in the same block, so neither selector clears the other's
            // values.
            paint.SetPropertyByName("Blue");
            paint.SetPropertyByName("Unknown");

            var block = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(block, 0);
            Assert.Equal(Color.blue, block.GetColor(Shader.PropertyToID("_BaseColor")));
            Assert.Same(logo, block.GetTexture(Shader.PropertyToID("_MainTex")));

            var bike = new GameObject("bike").AddComponent<MeshRenderer>();
            // This selector leaves _applyDefaultValuesOnEnable unset and still shows its red
            // default once added.
            Add<CustomMaterialColorSelector>(bike.gameObject, ("_renderer", bike), ("_defaultChoice", "Red"),
                ("_colorSelection", new List<CustomMaterialColorSelector.MaterialChoice> { new CustomMaterialColorSelector.MaterialChoice { Name = "Red", Color = Color.red } }));
            Assert.Equal(Color.red, ColorOf(bike, "_BaseColor"));
        }

        [Fact]
        public void GradientSelectorCyclesThroughItsGradient()
        {
            var lamp = new GameObject("lamp");
            var renderer = lamp.AddComponent<MeshRenderer>();
            var gradient = new Gradient();
            // Runs from black at 0 to white at 1, played over the choice's two-second duration and
            // written to both listed properties.
            gradient.SetKeys(new[] { new GradientColorKey(Color.black, 0f), new GradientColorKey(Color.white, 1f) }, new[] { new GradientAlphaKey(1f, 0f) });
            Add<CustomMaterialGradientSelector>(lamp, ("_renderer", renderer), ("_colorPropertiesNames", new[] { "_BaseColor", "_EmissionColor" }), ("_defaultChoice", "Pulse"),
                ("_colorSelection", new List<CustomMaterialGradientSelector.MaterialChoice>
                {
                    new CustomMaterialGradientSelector.MaterialChoice { Name = "Pulse", Gradient = gradient, GradientDuration = 2f },
                }));
            Assert.Equal(Color.black, ColorOf(renderer, "_EmissionColor"));

            // One second in 0.125 s steps is half the duration and gives mid grey in both
            // properties. At two seconds the colour is white, and one more step starts over at
            // black.
            Engine.Run(1f, 0.125f);
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f), ColorOf(renderer, "_BaseColor"));
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f), ColorOf(renderer, "_EmissionColor"));

            Engine.Run(1f, 0.125f);
            Assert.Equal(Color.white, ColorOf(renderer, "_BaseColor"));
            Engine.Step(0.125f);
            Assert.Equal(Color.black, ColorOf(renderer, "_BaseColor"));
        }

        [Fact]
        public void MaterialSwapperChangesSharedMaterialsOrItsOwnCopies()
        {
            var paint = Named("paint");
            var trim = Named("trim");
            var gold = Named("gold");
            MeshRenderer Car(string name)
            {
                var renderer = new GameObject(name).AddComponent<MeshRenderer>();
                renderer.sharedMaterials = new[] { paint, trim };
                return renderer;
            }
            var options = new List<MaterialSwapper.MaterialOption> { new MaterialSwapper.MaterialOption { OptionName = "Gold", TargetMaterial = gold } };
            var shared = Car("shared");
            // This swapper changes shared materials and applies Gold on enable, replacing slot 0
            // of the renderer's shared array.
            Add<MaterialSwapper>(shared.gameObject, ("_renderer", shared), ("_options", options), ("_defaultOption", "Gold"), ("_applyOnEnable", true), ("_changeSharedMaterial", true));
            var own = Car("own");
            var swapper = Add<MaterialSwapper>(own.gameObject, ("_renderer", own), ("_options", options));

            // An unknown option leaves the materials as they were.
            swapper.SetOption("Silver");
            Assert.Equal(new[] { paint, trim }, own.sharedMaterials);
            swapper.SetOption("Gold");

            Assert.Equal(new[] { gold, trim }, shared.sharedMaterials);
            // Without the shared flag, slot 0 gets gold itself and the other slot becomes the
            // renderer's own copy, named with the Instance suffix Unity gives instantiated
            // materials.
            Assert.Same(gold, own.sharedMaterials[0]);
            Assert.Equal("trim (Instance)", own.sharedMaterials[1].name);
        }

        [Fact]
        public void SwapMaterialUtilsFindsItsRendererOrTurnsOff()
        {
            var renderer = new GameObject("car").AddComponent<MeshRenderer>();
            renderer.sharedMaterials = new[] { Named("paint"), Named("trim") };
            // Material id 1 makes the helper act on the second slot.
            var swap = Add<SwapMaterialUtils>(renderer.gameObject, ("_materialId", 1));
            var gold = Named("gold");

            swap.SetSharedMaterial(gold);
            Assert.Same(gold, renderer.sharedMaterials[1]);
            // SetMaterial goes through the renderer's own copies, so slot 0 becomes an instance of
            // paint while slot 1 takes chrome.
            swap.SetMaterial(Named("chrome"));
            Assert.Equal("paint (Instance)", renderer.sharedMaterials[0].name);
            Assert.Equal("chrome", renderer.sharedMaterials[1].name);

            // With no renderer on its object, the helper disables itself.
            Assert.False(Add<SwapMaterialUtils>(new GameObject("bare")).enabled);
        }

        [Fact]
        public void FloatAnimatorPlaysItsCurveOnceOnTheMaterial()
        {
            var material = Named("dissolve");
            int id = Shader.PropertyToID("_Dissolve");
            // The starting value 0.2 is written when the component is added. After 0.5 s the float
            // reads 0.5, and by 1.5 s it reaches 1 and the component switches itself off, so the
            // curve plays once.
            var animator = Add<MaterialFloatPropertyAnimator>(new GameObject("fx"), ("_targetMaterial", material), ("_materialPropertyName", "_Dissolve"), ("_materialPropertyValue", 0.2f));
            Assert.Equal(0.2f, material.GetFloat(id));

            Engine.Run(0.5f, 0.125f);
            Assert.Equal(0.5f, material.GetFloat(id), 4);

            Engine.Run(1f, 0.125f);
            Assert.Equal(1f, material.GetFloat(id));
            Assert.False(animator.enabled);
        }
    }
}
