/*
 * Tests the pool, the register and the spawn manager together. The Pool helper builds a
 * PoolManager with one inactive prefab per type name, each carrying Poolable and AutoRegister, and
 * steps once before returning it. Tests check instance names with a per-type counter, return to
 * the pool on disable or SendBackToPool, what happens while the pool is disabled, the register of
 * enabled objects, and spawning into named areas under per-type limits that can be overridden and
 * cleared.
 */
using System.Collections.Generic;
using Framework.Area;
using Framework.Pool;
using Framework.Register;
using Framework.Spawn;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests.Core
{
    public class PoolSpawnTests : EngineTest
    {
        /// <summary>
        /// Assigned inside the Load callback, so Pool returns it only after the load and the
        /// following step.
        /// </summary>
        private PoolManager _pool;

        private PoolManager Pool(params string[] types)
        {
            Engine.Load(() =>
            {
                _pool = Add<PoolManager>(new GameObject("Pool"));
                foreach (var type in types)
                {
                    var prefab = new GameObject(type);
                    prefab.SetActive(false);
                    Add<Poolable>(prefab);
                    Add<AutoRegister>(prefab);
                    _pool.AddPrefab(prefab.GetComponent<Poolable>());
                }
            });
            Engine.Step();
            return _pool;
        }

        [Fact]
        public void PoolHandsOutNamedInstancesAndReusesThemAfterADisable()
        {
            var pool = Pool("Enemy");
            int sentBack = 0;
            pool.OnSendingBackToPool += () => sentBack++;

            var first = pool.Get("Enemy");
            var second = pool.Get("Enemy");
            Assert.Equal("Enemy#1", first.name);
            Assert.Equal("Enemy#2", second.name);
            Assert.True(first.gameObject.activeSelf);
            // Handed-out instances are active and parented under the pool.
            Assert.Same(pool.transform, first.transform.parent);

            first.gameObject.SetActive(false);
            // Disabling does not pool the instance at once. The next step pools it and raises
            // OnSendingBackToPool once.
            Assert.Empty(pool.GetPooledObjectsByType("Enemy"));
            Engine.Step();
            Assert.Equal(1, sentBack);
            Assert.Same(first, pool.Get("Enemy"));
            // Reuse renames the object with the next counter value, so Enemy#1 comes back as
            // Enemy#3.
            Assert.Equal("Enemy#3", first.name);
        }

        [Fact]
        public void SendBackToPoolPoolsTheObjectOnceAndGivesOneInstancePerGet()
        {
            var pool = Pool("Enemy");
            var first = pool.Get("Enemy");

            // Within 0.1 s the instance is disabled and pooled exactly once, so the next two Gets
            // cannot both return it.
            first.SendBackToPool();
            Engine.Run(0.1f);
            Assert.False(first.gameObject.activeSelf);
            Assert.Single(pool.GetPooledObjectsByType("Enemy"));
            Assert.NotSame(pool.Get("Enemy"), pool.Get("Enemy"));

            // After one step the object can be taken again, and 0.1 s later it is still active, so
            // the earlier send-back does not reach the reused object.
            first.SendBackToPool();
            Engine.Step();
            Assert.Same(first, pool.Get("Enemy"));
            Engine.Run(0.1f);
            Assert.True(first.gameObject.activeSelf);

            // Calling SendBackToPool and disabling the object in the same frame still pools it
            // only once.
            first.SendBackToPool();
            first.gameObject.SetActive(false);
            Engine.Step();
            Assert.Single(pool.GetPooledObjectsByType("Enemy"));
        }

        [Fact]
        public void SendBackWaitsForADisabledPool()
        {
            var pool = Pool("Enemy");
            var first = pool.Get("Enemy");

            first.gameObject.SetActive(false);
            // While the pool component is disabled, a disabled instance is not collected. Enabling
            // the pool and stepping collects it.
            pool.enabled = false;
            Engine.Step();
            Assert.Empty(pool.GetPooledObjectsByType("Enemy"));

            pool.enabled = true;
            Engine.Step();
            Assert.Same(first, pool.GetPooledObjectsByType("Enemy")[0]);

            var second = pool.Get("Enemy");
            // The same holds when the pool is disabled before the instance is.
            pool.enabled = false;
            second.gameObject.SetActive(false);
            Engine.Step();
            pool.enabled = true;
            Engine.Step();
            Assert.Same(second, pool.GetPooledObjectsByType("Enemy")[0]);
        }

        [Fact]
        public void RegisterKeepsTheEnabledObjects()
        {
            // The register is loaded before the pool so it exists when the pooled instances are
            // enabled.
            Register register = null;
            Engine.Load(() => register = Add<Register>(new GameObject("Register")));
            var pool = Pool("Enemy", "Coin");
            var enemy = pool.Get("Enemy");
            var coin = pool.Get("Coin");

            // The register finds enabled instances by their full name. GetObjects is expected to
            // list them in the order they were enabled.
            Assert.Same(coin.gameObject, register.GetObject("Coin#1"));
            Assert.Equal(new[] { enemy, coin }, register.GetObjects<Poolable>());

            enemy.gameObject.SetActive(false);
            // Disabling an instance removes it from the register at once.
            Assert.Null(register.GetObject("Enemy#1"));

            Object.DestroyImmediate(register.gameObject);
            // With no register left, a new AutoRegister turns itself off.
            Assert.False(Add<AutoRegister>(new GameObject("Late")).enabled);
        }

        [Fact]
        public void SpawnPlacesPooledObjectsInTheNamedAreaWithinTheTypeLimit()
        {
            var pool = Pool("Enemy");
            SpawnManager spawner = null;
            SphereArea zone = null;
            Engine.Load(() =>
            {
                var areas = Add<AreaManager>(new GameObject("Areas"));
                var zoneObject = new GameObject("Zone");
                zoneObject.transform.position = new Vector3(0, 0, 20);
                zone = Add<SphereArea>(zoneObject, ("_radius", 1f));
                areas.AddArea(zone);
                spawner = Add<SpawnManager>(new GameObject("Spawner"), ("_poolManager", pool), ("_areaManager", areas));
            });
            Engine.Step();
            // A limit of 2 means the third request below is refused, with a message showing the
            // count against the limit.
            spawner.SetLimit("Enemy", 2);
            var spawned = new List<GameObject>();
            Get<UnityEvent<GameObject>>(spawner, "OnSpawned").AddListener(spawned.Add);
            var setUpAt = new List<Vector3>();

            for (int i = 0; i < 3; i++)
            {
                spawner.Spawn(new SpawnRequest("Zone", "Enemy"));
            }
            Assert.Equal(2, spawned.Count);
            Assert.Contains(Logs, log => log.message.Contains("max number of instances (2/2)"));
            // Spawns are parented under the area and lie within its radius of 1.
            Assert.All(spawned, go => Assert.Same(zone.transform, go.transform.parent));
            Assert.All(spawned, go => Assert.InRange(Vector3.Distance(go.transform.position, zone.transform.position), 0f, 1f));

            var reused = spawned[0].GetComponent<Poolable>();
            // The set-up position is recorded here to compare with the final placement.
            reused.OnSetUp.AddListener(() => setUpAt.Add(reused.transform.position));
            reused.gameObject.SetActive(false);
            Engine.Step();
            var parent = new GameObject("Parent").transform;
            // The reused Enemy is the only pooled one. A parent in the request overrides the area
            // as parent. The single recorded set-up position equals the final position, so set-up
            // runs once, after placement.
            Assert.Same(reused.gameObject, spawner.Spawn(new SpawnRequest("Zone", "Enemy", parent)));
            Assert.Same(parent, reused.transform.parent);
            Assert.Equal(reused.transform.position, Assert.Single(setUpAt));

            // Two instances are active again, so the limit refuses this request. Overriding to 3
            // allows one more, and clearing the override brings back the limit of 2. An unknown
            // area name also yields null.
            Assert.Null(spawner.Spawn(new SpawnRequest("Zone", "Enemy")));
            spawner.OverrideLimit("Enemy", 3);
            Assert.NotNull(spawner.Spawn(new SpawnRequest("Zone", "Enemy")));
            spawner.ClearOverridedLimits(new List<string> { "Enemy" });
            Assert.Null(spawner.Spawn(new SpawnRequest("Zone", "Enemy")));
            Assert.Null(spawner.Spawn(new SpawnRequest("Nowhere", "Enemy")));
        }
    }
}
