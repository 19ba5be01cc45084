using System.Collections.Generic;
using Framework.Area;
using Framework.SerializableDic;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class SerializableDicTests : EngineTest
    {
        [Fact]
        public void InstantiateCarriesTheEntriesThroughTheLists()
        {
            var area = Add<SphereArea>(new GameObject("area"));
            area.AddExtraData("kind", "forest");
            Get<SerializableDic<string, string>>(area, "_extraData").OnBeforeSerialize();
            area.AddExtraData("level", "2");

            var clone = Object.Instantiate(area);

            var cloned = Get<SerializableDic<string, string>>(clone, "_extraData");
            Assert.Equal(new[] { "kind", "level" }, Get<List<string>>(cloned, "_keys"));
            Assert.Equal(new[] { "forest", "2" }, Get<List<string>>(cloned, "_values"));
            Assert.Equal("2", clone.GetExtraData("level"));
            Assert.Equal(2, cloned.Count);
        }

        [Fact]
        public void DeserializeStopsAtTheShorterList()
        {
            var dic = new SerializableDic<string, int>();
            Set(dic, "_keys", new List<string> { "a", "b", "c" });
            Set(dic, "_values", new List<int> { 1, 2 });

            dic.OnAfterDeserialize();

            Assert.Equal(new Dictionary<string, int> { ["a"] = 1, ["b"] = 2 }, dic);
        }
    }
}
