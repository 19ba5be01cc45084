using System.Collections.Generic;
using Framework.Utils.Convert;
using Framework.Utils.Remap;
using Framework.Utils.Scale;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class ValueConverterTests : EngineTest
    {
        private static T Converter<T>(params (string field, object value)[] fields) where T : Component
        {
            return Add<T>(new GameObject(typeof(T).Name), fields);
        }

        [Fact]
        public void ConvertersPickTheChosenComponentsAndScaleThem()
        {
            var heard = new List<object>();
            var v2f = Converter<ConvertVector2ToFloat>(("_axis", ConvertVector2ToFloat.Axis.y), ("_factor", 0.5f));
            v2f.OnConvert.AddListener(value => heard.Add(value));

            Assert.Equal(2f, v2f.Convert(new Vector2(1, 4)));
            Assert.Equal(-3f, Converter<ConvertVector3ToFloat>(("_axis", ConvertVector3ToFloat.Axis.z), ("_factor", -1f)).Convert(new Vector3(1, 2, 3)));
            Assert.Equal(0.25f, Converter<ConvertVector4ToFloat>(("_axis", ConvertVector4ToFloat.Axis.w), ("_factor", 0.25f)).Convert(new Vector4(0, 0, 0, 1)));
            Assert.Equal(new Vector2(8, 6), Converter<ConvertVector3ToVector2>(("_axis", ConvertVector3ToVector2.Axis.yx), ("_factor", new Vector2(2, 2))).Convert(new Vector3(3, 4, 5)));
            Assert.Equal(new Vector2(2, 4), Converter<ConvertVector4ToVector2>(("_axis", ConvertVector4ToVector2.Axis.wx), ("_factor", new Vector2(2, 0.5f))).Convert(new Vector4(8, 0, 0, 1)));
            Assert.Equal(new Vector3(3, 4, 12), Converter<ConvertVector4ToVector3>(("_axis", ConvertVector4ToVector3.Axis.zyw), ("_factor", new Vector3(1, 2, 3))).Convert(new Vector4(1, 2, 3, 4)));
            Assert.Equal(new Vector3(2, 0, 3), Converter<ConvertVector2ToVector3>(
                ("_vector3XValue", ConvertVector2ToVector3.Vector2Axis.x),
                ("_vector3ZValue", ConvertVector2ToVector3.Vector2Axis.y)).Convert(new Vector2(2, 3)));
            Assert.Equal(new List<object> { 2f }, heard);
        }

        [Fact]
        public void Vector2ToVector3FollowsTheRelativeTransform()
        {
            var reference = new GameObject("reference");
            reference.transform.rotation = Quaternion.Euler(0, 90, 0);
            var converter = Converter<ConvertVector2ToVector3>(("_vector3ZValue", ConvertVector2ToVector3.Vector2Axis.y), ("_relativeDirection", reference.transform));

            Near(Vector3.right, converter.Convert(new Vector2(0, 1)));
        }

        [Fact]
        public void Vector3ToQuaternionLooksAlongTheValue()
        {
            var converter = Converter<ConvertVector3ToQuaternion>();

            Near(Vector3.right, converter.Convert(Vector3.right) * Vector3.forward);
        }

        [Fact]
        public void ScalersMultiplyByTheFactorAndTheFrameTime()
        {
            Engine.Step(0.5f);
            var heard = new List<Vector3>();
            var scale3 = Converter<ScaleVector3>(("_factor", new Vector3(1, 0.5f, 2)), ("_timeDeltaFactor", ScaleVector3.TimeDeltaFactor.deltaTime));
            scale3.OnScale.AddListener(heard.Add);

            Assert.Equal(6f, Converter<ScaleFloat>(("_factor", 3f)).Scale(2f));
            Assert.Equal(new Vector2(2, 1.5f), Converter<ScaleVector2>(("_factor", new Vector2(1, 0.5f))).Scale(new Vector2(2, 3)));
            Assert.Equal(new Vector3(1, 0.75f, 4), scale3.Scale(new Vector3(2, 3, 4)));
            Assert.Equal(new Vector4(0.04f, 0.08f, 0.06f, 0), Converter<ScaleVector4>(("_factor", new Vector4(2, 2, 1, 0)), ("_timeDeltaFactor", ScaleVector4.TimeDeltaFactor.fixedDeltaTime)).Scale(new Vector4(1, 2, 3, 4)));
            Assert.Equal(new List<Vector3> { new Vector3(1, 0.75f, 4) }, heard);
        }

        [Fact]
        public void RemapsMapLinearlyAndClampBothEnds()
        {
            var remapFloat = Converter<RemapFloat>(("fromMin", 0f), ("fromMax", 10f), ("toMin", 0f), ("toMax", 100f));
            var remapInt = Converter<RemapInt>(("fromMin", 0), ("fromMax", 3), ("toMin", 0), ("toMax", 10));

            Assert.Equal(25f, remapFloat.Remap(2.5f));
            Assert.Equal(100f, remapFloat.Remap(40f));
            Assert.Equal(0f, remapFloat.Remap(-1f));
            Assert.Equal(3, remapInt.Remap(1));
            Assert.Equal(10, remapInt.Remap(7));
        }
    }
}
