/*
 * Checks that spawns from a spawn manager are relayed into a scriptable-object game event as spawn
 * data. The listener copies each event into a collection and a variable, and a reference that
 * reads the variable sees the latest spawn. A second test gives the relay an object with no
 * Poolable component and expects no event at all.
 */
using System.Collections.Generic;
using Framework.Area;
using Framework.Pool;
using Framework.Spawn;
using Framework.WithDependencies.Utils;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests.AddOns
{
    public class SpawnRelayTests : EngineTest
    {
        [Fact]
        public void SpawnedPooledObjectsBecomeSpawnDataEvents()
        {
            var spawnEvent = Asset<SpawnDataGameEvent>();
            var spawns = Asset<SpawnDataCollection>();
            var last = Asset<SpawnDataVariable>();
            // The listener's Response is the only path from the event into both the collection and
            // the variable, so every assertion below depends on these two subscriptions.
            var listener = Add<SpawnDataGameEventListener>(new GameObject("listener"), ("_event", spawnEvent));
            listener.Response.AddListener(spawns.Add);
            listener.Response.AddListener(data => last.Value = data);
            // With UseConstant false the reference reads the variable, so the last assert checks
            // the listener's write and not a constant.
            var reference = new SpawnDataReference { UseConstant = false, Variable = last };

            var prefab = new GameObject("Bandit");
            prefab.SetActive(false);
            prefab.AddComponent<Poolable>();
            var point = new GameObject("gate");
            point.transform.position = new Vector3(3f, 0f, 1f);
            var road = new GameObject("Road").AddComponent<PointListArea>();
            road.Points.Add(point.transform);
            var managers = new GameObject("managers");
            var pool = Add<PoolManager>(managers, ("_prefabs", new List<Poolable> { prefab.GetComponent<Poolable>() }));
            var areas = Add<AreaManager>(managers, ("_areas", new List<Area> { road }));
            var spawner = Add<SpawnManager>(managers, ("_poolManager", pool), ("_areaManager", areas));
            var relay = Add<SpawnedToSpawnEventSORelay>(managers, ("_eventToCall", spawnEvent));
            Get<UnityEvent<GameObject>>(spawner, "OnSpawned").AddListener(relay.RelayEvent);
            // One step lets the added managers start before the first spawn request.
            Engine.Step();

            spawner.Spawn(new SpawnRequest("Road", "Bandit"));
            spawner.Spawn(new SpawnRequest("Road", "Bandit"));

            // The pool appends a per-type counter to instance names, so the two spawns are named
            // "#1" and "#2". The spawn data carries that full name.
            Assert.Equal(new[] { "Bandit#1", "Bandit#2" }, new[] { spawns[0].FullName, spawns[1].FullName });
            // The road holds a single point, so every spawn lands on the gate at (3, 0, 1).
            Near(new Vector3(3f, 0f, 1f), spawns[1].Position);
            Assert.Equal(spawns[1], reference.Value);
        }

        [Fact]
        public void ObjectsWithoutPoolableAreIgnored()
        {
            var spawnEvent = Asset<SpawnDataGameEvent>();
            var heard = new List<SpawnData>();
            spawnEvent.AddListener(heard.Add);
            var relay = Add<SpawnedToSpawnEventSORelay>(new GameObject("relay"), ("_eventToCall", spawnEvent));

            // The name already has the pooled "#n" form, so only the missing Poolable component
            // explains why nothing is heard.
            relay.RelayEvent(new GameObject("Bandit#1"));

            Assert.Empty(heard);
        }
    }
}
