/*
 * Tests two reactions to a StringGameEvent that carries a scene name. ActivateOnSceneLoad switches
 * a target by name prefix. PlaceOnSceneLoad moves its object, plus an offset, to an area listed by
 * an AreaManager. The helpers build areas from a position and rotation, a PointListArea with one
 * point, and a placed object that starts at (9, 9, 9) turned 45° about y, so any move or turn
 * shows.
 */
using System.Collections.Generic;
using Framework.Area;
using Framework.WithDependencies.Utils;
using ScriptableObjectArchitecture;
using UnityEngine;
using Xunit;

namespace Tests.AddOns
{
    public class SceneLoadTests : EngineTest
    {
        private static GameObject Target(StringGameEvent sceneLoaded, bool activateByDefault)
        {
            var target = new GameObject("target");
            target.SetActive(false);
            // Activation prefix Level, deactivation prefix LevelMenu; a name matching neither
            // leaves the target at activateByDefault.
            Add<ActivateOnSceneLoad>(new GameObject("activator"), ("_sceneLoaded", sceneLoaded), ("_activationTarget", target),
                ("_activationScenePrefixes", new List<string> { "Level" }),
                ("_deactivationScenePrefixes", new List<string> { "LevelMenu" }), ("_activateByDefault", activateByDefault));
            return target;
        }

        [Fact]
        public void ActivateOnSceneLoadShowsTheTargetForAnActivationPrefix()
        {
            var sceneLoaded = Asset<StringGameEvent>();
            var target = Target(sceneLoaded, false);

            sceneLoaded.Raise("Level2");
            Assert.True(target.activeSelf);
            // Lobby matches no prefix, so with the default false the target is switched off again.
            sceneLoaded.Raise("Lobby");
            Assert.False(target.activeSelf);
        }

        [Fact]
        public void BothPrefixListsEndInactiveAndNoMatchGivesTheDefault()
        {
            var sceneLoaded = Asset<StringGameEvent>();
            var target = Target(sceneLoaded, true);

            // LevelMenu starts with both Level and LevelMenu, and the target ends inactive.
            sceneLoaded.Raise("LevelMenu");
            Assert.False(target.activeSelf);
            sceneLoaded.Raise("Lobby");
            Assert.True(target.activeSelf);
        }

        private static T Area<T>(string name, Vector3 position, Quaternion rotation) where T : Area
        {
            var go = new GameObject(name);
            go.transform.SetPositionAndRotation(position, rotation);
            return go.AddComponent<T>();
        }

        private static PointListArea PointArea(string name, Vector3 point, Quaternion rotation)
        {
            // The area itself sits at the origin; its one point, on a separate object, carries the
            // position and rotation.
            var area = Area<PointListArea>(name, Vector3.zero, Quaternion.identity);
            var go = new GameObject(name + "Point");
            go.transform.SetPositionAndRotation(point, rotation);
            area.Points.Add(go.transform);
            return area;
        }

        private static Transform Placed(StringGameEvent sceneLoaded, List<string> names, params (string, object)[] fields)
        {
            var go = new GameObject("placed");
            go.transform.SetPositionAndRotation(new Vector3(9f, 9f, 9f), Quaternion.Euler(0f, 45f, 0f));
            var all = new List<(string, object)> { ("_sceneLoaded", sceneLoaded), ("_viablePlacementAreaNames", names),
                ("_areaPlacementOffset", new Vector3(0f, 1f, 0f)) };
            all.AddRange(fields);
            Add<PlaceOnSceneLoad>(go, all.ToArray());
            return go.transform;
        }

        [Fact]
        public void PlaceOnSceneLoadGoesToTheFirstKnownAreaCentrePlusOffset()
        {
            var sceneLoaded = Asset<StringGameEvent>();
            var rotation = Quaternion.Euler(0f, 90f, 0f);
            var first = Area<SphereArea>("Spawn", new Vector3(5f, 0f, 0f), rotation);
            var second = Area<SphereArea>("Other", new Vector3(-5f, 0f, 0f), Quaternion.identity);
            Add<AreaManager>(new GameObject("areas"), ("_areas", new List<Area> { first, second }));
            // Missing names no known area and is passed over, so Spawn wins: its centre (5, 0, 0)
            // plus the offset (0, 1, 0) gives (5, 1, 0), and the object takes Spawn's 90° turn.
            var placed = Placed(sceneLoaded, new List<string> { "Missing", "Spawn", "Other" });
            // One frame runs before the raise so Start has run on the new components.
            Engine.Step();

            sceneLoaded.Raise("Lobby");

            Near(new Vector3(5f, 1f, 0f), placed.position);
            Assert.True(rotation == placed.rotation);
        }

        [Fact]
        public void RandomSelectionReachesEveryAreaAtItsRandomLocation()
        {
            var sceneLoaded = Asset<StringGameEvent>();
            var rotation = Quaternion.Euler(0f, 0f, 30f);
            var a = PointArea("A", new Vector3(1f, 0f, 2f), rotation);
            var b = PointArea("B", new Vector3(-3f, 0f, 4f), rotation);
            Add<AreaManager>(new GameObject("areas"), ("_areas", new List<Area> { a, b }));
            var placed = Placed(sceneLoaded, new List<string> { "A", "B" }, ("_placementRandomSeed", 3),
                ("_areaSelectionMethod", PlaceOnSceneLoad.AreaSelectionMethod.Random),
                ("_areaPlacementType", PlaceOnSceneLoad.PlacementType.Random));

            // With seed 3 and random selection, twenty raises must reach both areas; each area's
            // random location is its single point, so the results are (1, 0, 2) and (-3, 0, 4)
            // lifted by the offset.
            var seen = new HashSet<Vector3>();
            for (int i = 0; i < 20; i++)
            {
                sceneLoaded.Raise("Lobby");
                seen.Add(placed.position);
                Assert.True(rotation == placed.rotation);
            }

            // HashSet uses the exact Vector3.Equals, so positions must match these values exactly.
            Assert.Equal(new HashSet<Vector3> { new Vector3(1f, 1f, 2f), new Vector3(-3f, 1f, 4f) }, seen);
        }

        [Fact]
        public void WithoutAManagerOrAKnownAreaItGoesToTheOriginPlusOffset()
        {
            var sceneLoaded = Asset<StringGameEvent>();
            var placed = Placed(sceneLoaded, new List<string> { "Spawn" });

            // With no AreaManager the object goes to the origin plus the offset.
            sceneLoaded.Raise("Lobby");
            Near(new Vector3(0f, 1f, 0f), placed.position);

            // Position and rotation are reset so the second raise must move and turn it again.
            placed.position = new Vector3(9f, 9f, 9f);
            placed.rotation = Quaternion.Euler(0f, 45f, 0f);
            var other = Area<SphereArea>("Other", Vector3.zero, Quaternion.identity);
            Add<AreaManager>(new GameObject("areas"), ("_areas", new List<Area> { other }));
            // The manager lists only Other, so Spawn is still unknown and the fallback is the
            // origin with no rotation.
            sceneLoaded.Raise("Lobby");

            Near(new Vector3(0f, 1f, 0f), placed.position);
            Assert.True(Quaternion.identity == placed.rotation);
        }
    }
}
