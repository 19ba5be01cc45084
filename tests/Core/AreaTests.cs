/*
 * Exercises area components that hand out locations: sphere, rectangle, disk and point-list
 * shapes, their orientation modes, seeded draws, ground sticking and density textures, and the
 * manager that looks areas up by name. Each area is built by a helper that places a GameObject and
 * sets private fields by name. Most tests then draw many locations and check that each one falls
 * inside the expected bounds. Several tests also read the captured Logs for the warnings the areas
 * emit.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.Area;
using UnityEngine;
using Xunit;

namespace Tests.Core
{
    public class AreaTests : EngineTest
    {
        /// <summary>
        /// Sets the position before adding the component, so the area is created on an object that
        /// is already in place; fields are private names with values.
        /// </summary>
        private static T Area<T>(string name, Vector3 position, params (string, object)[] fields) where T : Area
        {
            var go = new GameObject(name);
            go.transform.position = position;
            return Add<T>(go, fields);
        }

        [Fact]
        public void ManagedAreasHandOutLocationsInsideTheirShapes()
        {
            AreaManager manager = null;
            SphereArea sphere = null;
            Engine.Load(() =>
            {
                manager = Add<AreaManager>(new GameObject("Areas"));
                // The areas are created inside Load and followed by one Step, so self-registration
                // has run before the manager is queried.
                sphere = Area<SphereArea>("Sphere", new Vector3(0, 10, 0), ("_radius", 3f), ("_internalRadius", 2f),
                    ("_orientation", RandomizedArea.Orientation.Fixed), ("_fixedRotation", new Vector3(0, 90, 0)), ("_selfRegisterWhenActive", true));
                // A second area is also named "Sphere". The lookups below show that it never
                // replaces the first registration.
                Area<SphereArea>("Sphere", Vector3.zero, ("_selfRegisterWhenActive", true));
                Area<RectangleArea>("Field", new Vector3(5, 0, 5), ("_width", 2f), ("_length", 4f), ("_selfRegisterWhenActive", true));
            });
            Engine.Step();

            Assert.Same(sphere, manager.GetArea("Sphere"));
            for (int i = 0; i < 50; i++)
            {
                var location = manager.GetArea("Sphere").GetRandomLocation();
                // Internal radius 2 and radius 3 bound each draw's distance from the centre (0,
                // 10, 0) to the range 2 to 3. Fixed orientation gives 90 degrees about y every
                // time.
                Assert.InRange(Vector3.Distance(location.Position, new Vector3(0, 10, 0)), 2f, 3f);
                Assert.True(Quaternion.Euler(0, 90, 0) == location.Rotation);
                var field = manager.GetArea("Field").GetRandomLocation().Position;
                // A width of 2 along x around x = 5 gives x from 4 to 6, and a length of 4 along z
                // around z = 5 gives z from 3 to 7.
                Assert.InRange(field.x, 4f, 6f);
                Assert.InRange(field.z, 3f, 7f);
            }

            sphere.gameObject.SetActive(false);
            // The lookup returns null although the second "Sphere" is still active, so the
            // duplicate was never registered.
            Assert.Null(manager.GetArea("Sphere"));

            // When same-named areas come through the _areas list, the first entry wins, even
            // though that sphere is inactive.
            var twins = Add<AreaManager>(new GameObject("Twins"), ("_areas", new List<Area> { sphere, Area<SphereArea>("Sphere", Vector3.zero) }));
            Assert.Same(sphere, twins.GetArea("Sphere"));
        }

        [Fact]
        public void DiskDrawsStayInItsRingPieAndThickness()
        {
            var disk = Area<DiskArea>("Disk", new Vector3(10, 0, 0), ("_radius", 2f), ("_internalRadius", 1f),
                ("_thickness", 0.5f), ("_pieAngleRadian", Mathf.PI / 2), ("_orientation", RandomizedArea.Orientation.SameAsArea));
            disk.transform.rotation = Quaternion.Euler(0, 180, 0);

            for (int i = 0; i < 100; i++)
            {
                var location = disk.GetRandomLocation();
                var local = disk.transform.InverseTransformPoint(location.Position);
                // The draw is checked in the disk's local xz plane: its distance from the centre
                // lies between internal radius 1 and radius 2.
                Assert.InRange(new Vector2(local.x, local.z).magnitude, 1f, 2f);
                // A pie of PI/2 radians is a quarter turn. Draws are expected in the local
                // quadrant where x and z are both non-negative, whatever the 180 degree world
                // rotation.
                Assert.True(local.x >= 0 && local.z >= 0, "outside the pie: " + local);
                // A thickness of 0.5 spreads draws over half of it on each side of the plane, so
                // local y stays within ±0.25.
                Assert.InRange(local.y, -0.25f, 0.25f);
                // SameAsArea copies the transform's rotation into every location.
                Assert.True(disk.transform.rotation == location.Rotation);
            }
        }

        [Fact]
        public void OrderedPointsWalkInLoopPingPongAndOneShot()
        {
            var area = Area<OrderedPointListArea>("Path", Vector3.zero, ("_randomLocationIsOrdered", true));
            foreach (var name in new[] { "A", "B", "C" })
            {
                area.Points.Add(new GameObject(name).transform);
            }
            // Walk joins the names of count successive draws. With _randomLocationIsOrdered set,
            // the draws follow the list order.
            string Walk(int count) => string.Concat(Enumerable.Range(0, count).Select(_ => area.GetRandomLocation().Name));

            // Loop order wraps after C back to A.
            Assert.Equal("ABCAB", Walk(5));

            // Turning the object off and on restarts the walk, so the ping-pong walk begins at A
            // again.
            area.gameObject.SetActive(false);
            area.gameObject.SetActive(true);
            area.PointListOrderType = OrderedPointListArea.OrderType.PingPong;
            // PingPong turns back at each end without repeating the end point: A B C B A B.
            Assert.Equal("ABCBAB", Walk(6));

            area.PointListOrderType = OrderedPointListArea.OrderType.OneShot;
            // In OneShot order there is nothing after the last point or before the first, so both
            // lookups return null.
            Assert.Null(area.GetNextLocation("C"));
            Assert.Null(area.GetPreviousLocation("A"));
            Assert.Equal("A", area.GetPreviousLocation("B").Value.Name);
            Assert.True(area.IsRightOrder("A", "C"));
            Assert.False(area.IsRightOrder("C", "A"));
            // Indices count from zero.
            Assert.Equal(1, area.GetIndex("B"));
        }

        [Fact]
        public void SeedsRepeatTheDraws()
        {
            // Two areas with the same seed produce identical position and rotation sequences.
            var a = Area<SphereArea>("A", Vector3.zero, ("_seed", 7), ("_orientation", RandomizedArea.Orientation.Randomized));
            var b = Area<SphereArea>("B", Vector3.zero, ("_seed", 7), ("_orientation", RandomizedArea.Orientation.Randomized));
            for (int i = 0; i < 5; i++)
            {
                var first = a.GetRandomLocation();
                var second = b.GetRandomLocation();
                Assert.Equal(first.Position, second.Position);
                Assert.Equal(first.Rotation, second.Rotation);
            }

            var manager = Add<AreaManager>(new GameObject("Areas"), ("_seed", 3));
            // Once b joins the seeded manager, a's next draw repeats the draw made after a joined,
            // while b's draw differs from it. A shared area seed therefore no longer makes their
            // draws match.
            manager.AddArea(a);
            var drawn = a.GetRandomLocation().Position;
            manager.AddArea(b);
            Assert.Equal(drawn, a.GetRandomLocation().Position);
            Assert.NotEqual(drawn, b.GetRandomLocation().Position);
        }

        [Fact]
        public void DrawsStickToColliderGroundOrToTheNavMesh()
        {
            var ground = new GameObject("Ground");
            ground.transform.rotation = Quaternion.Euler(0, 0, 30);
            ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
            var onCollider = Area<RectangleArea>("OnCollider", new Vector3(0, 20, 0), ("_width", 4f), ("_length", 4f),
                ("_stickyMethod", RandomizedArea.StickyMethod.Collider), ("_alignYWithGround", true));
            var onNavMesh = Area<SphereArea>("OnNavMesh", new Vector3(3, 5, 3), ("_stickyMethod", RandomizedArea.StickyMethod.Navmesh));
            var overNothing = Area<SphereArea>("OverNothing", new Vector3(500, 5, 0), ("_stickyMethod", RandomizedArea.StickyMethod.Collider));

            for (int i = 0; i < 20; i++)
            {
                var location = onCollider.GetRandomLocation();
                var local = ground.transform.InverseTransformPoint(location.Position);
                Assert.Equal(0.5f, local.y, 3);
                Assert.True(ground.transform.up == location.Rotation * Vector3.up);
                // Every draw stuck to the NavMesh is expected at height 0.
                Assert.Equal(0f, onNavMesh.GetRandomLocation().Position.y);
            }
            // At x = 500 the area lies beyond the 100-wide box, so nothing is hit. The draw stays
            // above height 2 and a warning is logged.
            Assert.True(overNothing.GetRandomLocation().Position.y > 2f);
            Assert.Contains(Logs, log => log.message.Contains("couldn't be stuck to the ground"));
        }

        [Fact]
        public void DensityTexturePicksOnlyWeightedTexels()
        {
            var texture = new Texture2D(4, 4);
            // Only two texels carry green: (1, 2) at 0.5 and (3, 1) at 1.
            texture.SetPixel(1, 2, new Color(0, 0.5f, 0));
            texture.SetPixel(3, 1, new Color(0, 1f, 0));
            // Apply(false, true) leaves the texture unreadable, which triggers the readability
            // warning checked at the end. Draws still follow the texture.
            texture.Apply(false, true);
            // The curve maps 0.5 to 0 and 1 to 1, so the half-weight texel gets no weight and only
            // (3, 1) can be picked.
            var curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0), new Keyframe(1, 1));
            var area = Area<RectangleArea>("Field", Vector3.zero, ("_width", 8f), ("_length", 4f),
                ("_densityTexture", texture), ("_channel", 1), ("_densityModificationCurve", curve));

            for (int i = 0; i < 20; i++)
            {
                // The texel's lower corner maps onto the 8×4 rectangle as x = (3/4 − 0.5)·8 = 2
                // and z = (1/4 − 0.5)·4 = −1.
                Assert.Equal(new Vector3(2, 0, -1), area.GetRandomLocation().Position);
            }
            Assert.Contains(Logs, log => log.message.Contains("should be marked readable"));
        }
    }
}
