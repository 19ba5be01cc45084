/*
 * Checks that each typed game event clip raises its event once with its stored value when playback
 * enters it, and again after the director rewinds. Every listener appends to one list, so values
 * arrive in the order the clips were added.
 */
using System.Collections.Generic;
using Framework.VR.WithDependencies.SOArchitecture.Timeline;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

namespace Tests.Timeline
{
    public class GameEventTrackTests : TimelineTest
    {
        [Fact]
        public void EachGameEventClipRaisesItsValueOncePerPlay()
        {
            var raised = new List<object>();
            var hero = new GameObject("Hero");
            var track = Timeline.CreateTrack<TimelineGameEventTrack>("Events");
            // Creates an event asset of the given type with a recording listener, plus a clip over
            // the first half second carrying the event and its value field.
            void Raises<TClip, TValue, TEvent>(string valueField, object value) where TClip : PlayableAsset where TEvent : GameEventBase<TValue>
            {
                var gameEvent = Asset<TEvent>();
                gameEvent.AddListener(v => raised.Add(v));
                Clip<TClip>(track, 0, 0.5, ("_gameEvent", gameEvent), (valueField, value));
            }
            var plain = Asset<GameEvent>();
            plain.AddListener(() => raised.Add("raised"));
            Clip<TimelineGameEventClip>(track, 0, 0.5, ("_gameEvent", plain));
            Raises<TimelineBoolGameEventClip, bool, BoolGameEvent>("_boolValue", true);
            Raises<TimelineFloatGameEventClip, float, FloatGameEvent>("_floatValue", 1.5f);
            Raises<TimelineIntGameEventClip, int, IntGameEvent>("_intValue", 7);
            Raises<TimelineStringGameEventClip, string, StringGameEvent>("_stringValue", "go");
            Raises<TimelineVector2GameEventClip, Vector2, Vector2GameEvent>("_vector3Value", new Vector2(4, 5));
            Raises<TimelineVector3GameEventClip, Vector3, Vector3GameEvent>("_vector3Value", new Vector3(1, 2, 3));
            // This clip stores an exposed reference, which the director resolves to hero.
            Raises<TimelineGameObjectGameEventClip, GameObject, GameObjectGameEvent>("_gameObjectValue", new ExposedReference<GameObject> { exposedName = "hero" });
            // An empty clip from 0.9 to 1 s on a second track makes the timeline 1 s long.
            Clip<TimelineGameEventClip>(Timeline.CreateTrack<TimelineGameEventTrack>("End"), 0.9, 0.1);
            var director = Director(d => d.SetReferenceValue("hero", hero));
            var once = new object[] { "raised", true, 1.5f, 7, "go", new Vector2(4, 5), new Vector3(1, 2, 3), hero };

            Engine.Run(0.4f);
            Assert.Equal(once, raised);
            Engine.Run(0.2f);
            Assert.Equal(8, raised.Count);

            // Rewinding to 0 re-enters every clip and adds the same eight values in the same
            // order.
            director.time = 0;
            Engine.Run(0.2f);
            Assert.Equal(16, raised.Count);
            Assert.Equal(once, raised.GetRange(8, 8));
        }
    }
}
