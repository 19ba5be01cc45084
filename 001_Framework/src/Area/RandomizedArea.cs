using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;

namespace Framework.Area
{
    /// <summary>
    /// Area that samples a point from a shape, applies an orientation rule, and optionally snaps
    /// the point to ground or navmesh.
    /// </summary>
    public abstract class RandomizedArea : Area
    {
        /// <summary>
        /// The orientation of the random location
        /// </summary>
        public enum Orientation
        {
            Fixed, // Use the fixed rotation to orient the location
            Randomized, // Use a random rotation to orient the location
            SameAsArea // Use the same rotation as the area to orient the location
        }

        /// <summary>
        /// The method used to stick the location to the ground
        /// </summary>
        public enum StickyMethod
        {
            None, // Disable sticky
            Collider, // Use the physics ray cast method to get the ground
            Navmesh // Use the physics ray cast method and align with the navmesh mask
        }

        /// <summary>
        /// The rotation of the random location generates
        /// </summary>
        [Header("Rotation")]
        [FormerlySerializedAs("orientation")]
        [SerializeField]
        private Orientation _orientation;
        
        [FormerlySerializedAs("fixedRotation")]
        [SerializeField]
        private Vector3 _fixedRotation = Vector3.zero;
        
        [FormerlySerializedAs("randomizedRotationX")]
        [SerializeField]
        private Vector2 _randomizedRotationX = new Vector2(0f, 360f);
        
        [FormerlySerializedAs("randomizedRotationY")]
        [SerializeField]
        private Vector2 _randomizedRotationY = new Vector2(0f, 360f);
        
        [FormerlySerializedAs("randomizedRotationZ")]
        [SerializeField]
        private Vector2 _randomizedRotationZ = new Vector2(0f, 360f);
        
        /// <summary>
        /// Sticky means that the location will be ray-casted down and aligned to the ground
        /// </summary>
        [Header("Stick to the Ground")]
        [FormerlySerializedAs("stickyMethod")]
        [SerializeField]
        private StickyMethod _stickyMethod;
        
        [FormerlySerializedAs("layerMask")]
        [SerializeField]
        private LayerMask _layerMask = -1;
        
        [FormerlySerializedAs("navMeshAreaMask")]
        [SerializeField]
        private int _navMeshAreaMask = -1;
        
        [FormerlySerializedAs("alignYWithGround")]
        [SerializeField]
        private bool _alignYWithGround;
        
        /// <summary>
        /// Number of re-samples tried before giving up on snapping.
        /// </summary>
        private const int MAX_STICK_TRIAL_COUNT = 10;

        /// <summary>
        ///     Returns a random point within the area.
        /// </summary>
        /// <returns>A position in Area Coordinates.</returns>
        public abstract Vector3 GetRandomPointInArea();

        public override string GetName()
        {
            return name;
        }

        /// <summary>
        ///     Returns a random location in the area based on its implementation.
        ///     Will call GetRandomPointInArea to retrieve the position and will proceed with the orientation and sticky methods.
        /// </summary>
        public override Location GetRandomLocation()
        {
            var rotation = Quaternion.identity;

            switch (_orientation)
            {
                case Orientation.Fixed:
                    rotation = Quaternion.Euler(_fixedRotation);
                    break;
                case Orientation.Randomized:
                {
                    var x = Randomizer.Range(_randomizedRotationX.x, _randomizedRotationX.y);
                    var y = Randomizer.Range(_randomizedRotationY.x, _randomizedRotationY.y);
                    var z = Randomizer.Range(_randomizedRotationZ.x, _randomizedRotationZ.y);

                    rotation = Quaternion.Euler(x, y, z);
                    break;
                }
                case Orientation.SameAsArea:
                    rotation = transform.rotation;
                    break;
            }

            // Kept so the unsnapped first draw can be returned when every retry fails.
            var position = GetRandomPointInArea();
            var count = 0;
            var location = new Location(position, rotation, name);

            // Sticky enabled
            while (!StickPointToGround(ref location))
            {
                // Try 10 more times to get a valid location.
                if (count < MAX_STICK_TRIAL_COUNT)
                {
                    // Only the position is re-sampled, and the rotation drawn above is kept.
                    location.Position = GetRandomPointInArea();
                    count++;
                }
                else
                {
                    Debug.LogWarning("[RandomizedArea] Random location couldn't be stuck to the ground");

                    // We didn't manage to find a valid location, so we return the first random location instead
                    location = new Location(position, rotation, name);
                    break;
                }
            }

            return location;
        }

        /// <summary>
        /// Stick the location to the ground
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        private bool StickPointToGround(ref Location location)
        {
            switch (_stickyMethod)
            {
                // Do not stick to the ground
                case StickyMethod.None:
                    return true;

                // Use physics collider system
                case StickyMethod.Collider:
                {
                    // Casts along the area's local down, so a tilted area casts off the vertical.
                    var direction = transform.TransformDirection(-Vector3.up);
                    if (Physics.Raycast(location.Position, direction, out var hit, Mathf.Infinity, _layerMask))
                    {
                        location.Position = hit.point;

                        if (_alignYWithGround)
                        {
                            var normal = hit.normal;
                            location.Rotation = GetRotationFromNormal(normal);
                        }

                        return true;
                    }

                    break;
                }
                
                // Use Navmesh system : Get position on NavMesh then ray cast to get normal to align rotation.
                case StickyMethod.Navmesh:
                {
                    if (NavMesh.SamplePosition(location.Position, out var navMeshHit, Mathf.Infinity,
                            _navMeshAreaMask))
                    {
                        location.Position = navMeshHit.position;

                        if (_alignYWithGround)
                        {
                            var normal = Vector3.up;
                            // Casts from one unit above to one unit below the navmesh point. The
                            // normal stays up if nothing is hit.
                            if (Physics.Raycast(location.Position + Vector3.up, Vector3.down, out var hit, 2f,
                                    _layerMask))
                            {
                                normal = hit.normal;
                            }

                            location.Rotation = GetRotationFromNormal(normal);
                        }

                        return true;
                    }

                    break;
                }

                default:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Get the rotation to align the location with the ground normal.<br/>
        /// Will use the area's forward direction if the orientation is not randomized. Will use a random direction otherwise.
        /// </summary>
        private Quaternion GetRotationFromNormal(Vector3 normal)
        {
            var forward = transform.forward;

            if (_orientation == Orientation.Randomized)
                forward = Randomizer.Random3dDirection();

            // Keeps the chosen forward direction but lays it flat on the ground plane. A forward
            // parallel to the normal projects to zero.
            return Quaternion.LookRotation(Vector3.ProjectOnPlane(forward, normal).normalized, normal);
        }
    }
}
