using System.Collections.Generic;
using Framework.SerializableDic;
using Xunit;

namespace Tests.Framework
{
    public class SerializableDicTests : EngineTest
    {
        [Fact]
        public void EntriesSurviveSerializeThenDeserialize()
        {
            var dic = new SerializableDic<string, int> { ["Enemy"] = 3, ["Boss"] = 1 };

            dic.OnBeforeSerialize();
            dic.Clear();
            dic.OnAfterDeserialize();

            Assert.Equal(3, dic["Enemy"]);
            Assert.Equal(1, dic["Boss"]);
            Assert.Equal(2, dic.Count);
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
