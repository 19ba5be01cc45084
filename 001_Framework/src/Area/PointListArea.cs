using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Framework.Area
{
    /// <summary>
    /// Area whose locations are the world poses of listed transforms, looked up by the transform's
    /// name.
    /// </summary>
    [AddComponentMenu("Framework/Area/PointListArea")]
    public class PointListArea : Area, Area.INamedLocation
    {
        /// <summary>
        /// The list of available locations
        /// </summary>
        [Header("Properties")]
        [FormerlySerializedAs("points")]
        [SerializeField]
        private List<Transform> _points = new List<Transform>();
        
        /// <summary>
        /// The list of locations
        /// </summary>
        public List<Transform> Points => _points;

        public override string GetName()
        {
            return name;
        }

        /// <summary>
        ///     Returns a random location in the area based on its implementation
        /// </summary>
        public override Location GetRandomLocation()
        {
            // The integer Range upper bound is exclusive, so every point can be picked. An empty
            // list makes the indexing throw.
            var randomIndex = Randomizer.Range(0, _points.Count);
            var point = _points[randomIndex];
            
            return new Location(point.position, point.rotation, point.name);
        }

        /// <summary>
        /// Returns a location by his name
        /// </summary>
        public Location? GetNamedLocation(string name)
        {
            foreach (var item in Points)
            {
                // The first transform with a matching name wins.
                if(item.name == name)
                    return new Location(item.position, item.rotation, item.name);
            }

            return null;
        }

        /// <summary>
        /// Returns all locations as a list of Area.Location
        /// </summary>
        public List<Location> GetAllLocations()
        {
            var result = new List<Location>();

            foreach (var item in Points)
            {
                result.Add(new Location(item.position, item.rotation, item.name));
            }

            return result;
        }
        
        /// <summary>
        /// Returns if a location exists by his name
        /// </summary>
        public bool LocationExists(string name)
        {
            foreach (var item in Points)
            {
                if(item.name == name)
                    return true;
            }

            return false;
        }
    }
}
