using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace Framework.Area
{
    [AddComponentMenu("Framework/Area/OrderedPointListArea")]
    public class OrderedPointListArea : PointListArea, Area.IOrderedNamedLocation
    {
        /// <summary>
        /// Loop wraps from last to first. PingPong reverses at both ends. OneShot stops at the last
        /// point.
        /// </summary>
        public enum OrderType
        {
            Loop,
            PingPong,
            OneShot
        }

        [Header("Ordered Behavior")]
        public OrderType PointListOrderType = OrderType.Loop;

        [SerializeField]
        private bool _randomLocationIsOrdered;

        private string _currentLocation = string.Empty;
        /// <summary>
        /// Direction state for PingPong. Index lookups mutate it; the order check puts it back.
        /// </summary>
        private bool _reversed;

        protected override void OnDisable()
        {
            base.OnDisable();

            // Resets the walk so the next ordered draw after re-enabling starts at the first
            // point.
            _currentLocation = string.Empty;
        }
        
        public int GetIndex(string current)
        {
            if (_reversed)
            {
                // When reversed, a duplicate name resolves to its last occurrence instead of its
                // first.
                for (var i = Points.Count - 1; i >= 0; i--)
                {
                    if (Points[i].name == current)
                    {
                        return i;
                    }
                }
            }
            else
            {
                for (var i = 0; i < Points.Count; i++)
                {
                    if (Points[i].name == current)
                    {
                        return i;
                    }
                }
            }
            
            return -1;
        }

        public Location? GetNextLocation(string current)
        {
            return GetNearLocation(current, true);
        }

        public Location? GetPreviousLocation(string current)
        {
            return GetNearLocation(current, false);
        }
        
        public Location? GetNearLocation(string current, bool isNext)
        {
            // Always scans forward, so duplicate names resolve to their first occurrence
            // regardless of direction.
            if (!string.IsNullOrEmpty(current))
            {
                for (var i = 0; i < Points.Count; i++)
                {
                    if (Points[i].name == current)
                    {
                        var nextIndex = isNext ? GetNextIndex(i) : GetPreviousIndex(i);
                        
                        // If the next index is the same as the current one, we are at the end of the list.
                        if (nextIndex == i || nextIndex<0)
                            return null;

                        return GetLocation(Points[nextIndex]);
                    }
                }
            }
            
            // If we didn't find the current location, we return the first one.
            return GetLocation(Points[0]);
        }

        public bool IsRightOrder(string firstLocation, string secondLocation)
        {
            var currentLocation = GetNamedLocation(firstLocation);
            // The walk below can flip the PingPong direction, so it is put back before returning.
            var reversed = _reversed;
            var steps = 0;
            // The step cap of twice the point count stops looped or ping-pong lists from cycling
            // forever when the second name is never reached.
            while (currentLocation != null && steps++ < Points.Count * 2)
            {
                var next = GetNextLocation(currentLocation.Value.Name);
                if (next != null)
                {
                    if (next.Value.Name == secondLocation)
                    {
                        _reversed = reversed;
                        return true;
                    }
                }
                currentLocation = next;
            }

            _reversed = reversed;
            return false;
        }

        public int GetNextIndex(int index)
        {
            var nextIndex = index;

            switch (PointListOrderType)
            {
                // Index bounces between min and max value
                case OrderType.PingPong:
                {
                    nextIndex = _reversed ? index - 1 : index + 1;

                    // Go back and forth between start and end of the list.
                    if (nextIndex < 0 || nextIndex == Points.Count)
                    {
                        _reversed = !_reversed;
                        nextIndex = _reversed ? index - 1 : index + 1;
                    }

                    break;
                }

                // Index loops
                case OrderType.Loop:
                {
                    // Example: with 4 points, index 3 gives 0.
                    nextIndex = ((index + 1) % Points.Count);
                    break;
                }

                // Index goes forward one item and stops
                case OrderType.OneShot:
                default:
                {
                    nextIndex = index + 1;
                    // If we are at the end of the list, we return the same index.
                    // For the next and the previous.
                    if (nextIndex == Points.Count)
                        return index;

                    break;
                }
            }

            return nextIndex;
        }
        
        public int GetPreviousIndex(int index)
        {
            var previousIndex = index;

            switch (PointListOrderType)
            {
                // Index bounces between min and max value
                case OrderType.PingPong:
                {
                    previousIndex = _reversed ? index + 1 : index - 1;

                    // Go back and forth between start and end of the list.
                    if (previousIndex < 0 || previousIndex == Points.Count)
                    {
                        _reversed = !_reversed;
                        previousIndex = _reversed ? index + 1 : index - 1;
                    }

                    break;
                }

                // Index loops
                case OrderType.Loop:
                {
                    // Adding the point count keeps the modulo non-negative. Example: with 4
                    // points, index 0 gives 3.
                    previousIndex = ((index - 1 + Points.Count) % Points.Count);
                    break;
                }

                // Index goes backward one item and stops
                case OrderType.OneShot:
                default:
                {
                    // At index 0 this gives -1, which callers treat as no previous point.
                    previousIndex = index - 1;

                    break;
                }
            }

            return previousIndex;
        }

        private Location GetLocation(Transform point)
        {
            return new Location(point.position, point.rotation, point.name);
        }
        
        public override Location GetRandomLocation()
        {
            if(_randomLocationIsOrdered)
            {
                // Walks the list one point per call and falls back to a uniform pick once a
                // one-shot walk ends.
                var nextLocation = GetNextLocation(_currentLocation);
                if (nextLocation != null)
                {
                    _currentLocation = nextLocation.Value.Name;
                    return nextLocation.Value;
                }
                else
                {
                    return base.GetRandomLocation();
                }
            }
            else
            {
                return base.GetRandomLocation();
            }
        }
    }
}
