using System.Collections.Generic;
using Framework.SerializableDic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Framework.Area
{
    /// <summary>
    /// Base for scene regions that hand out locations. Randomness comes from a lazily built
    /// randomizer, so a seed set before the first draw makes the draw sequence repeatable.
    /// </summary>
    public abstract class Area : MonoBehaviour
    {
        /// <summary>
        ///     The location returned by Area, with name, position and rotation
        /// </summary>
        public struct Location
        {
            public Location(Vector3 position, Quaternion rotation, string name = "NoName")
            {
                Position = position;
                Rotation = rotation;
                Name = name;
            }
            
            public Vector3 Position { get; set; }
            public Quaternion Rotation { get; set; }
            public string Name { get; set; }
        }
        
        /// <summary>
        ///     Interface for all areas that return locations based on a name string
        /// </summary>
        public interface INamedLocation
        {
            /// <summary>
            /// Returns null when no location carries the given name.
            /// </summary>
            Location? GetNamedLocation(string name);
        }
        
        /// <summary>
        ///     Interface for all Areas that return an ordered list of locations based on their name string
        /// </summary>
        public interface IOrderedNamedLocation : INamedLocation
        {
            /// <summary>
            /// Returns null when the walk cannot advance, for example at the end of a one-shot
            /// list.
            /// </summary>
            Location? GetNextLocation(string current);

            Location? GetPreviousLocation(string current);
            
            bool IsRightOrder(string firstLocation, string secondLocation);

            int GetIndex(string current);
        }
        
        /// <summary>
        ///     Interface for all locations that return locations based on a name string with additional data.<br/>
        ///     The data is passed as a string from the editor, so it's up to the caller to parse it.<br/>
        ///     It can be json string for example, parsed with JsonUtility.
        /// </summary>
        public interface ILocationWithData : INamedLocation
        {
            /// <summary>
            /// The value is the raw string set in the editor, and parsing it is left to the caller.
            /// </summary>
            string GetLocationData(string locationName, string key);
        }

        [FormerlySerializedAs("extraData")]
        [SerializeField]
        protected SerializableDic<string, string> _extraData = new SerializableDic<string, string>();
        /// <summary>
        /// When set, the area adds itself to the scene's manager on enable and removes itself on
        /// disable.
        /// </summary>
        [SerializeField]
        private bool _selfRegisterWhenActive;

        /// <summary>
        /// Zero or a negative value means an unseeded randomizer. Only a positive value gives a
        /// repeatable sequence.
        /// </summary>
        [SerializeField]
        private int _seed = -1;
        
        private Tools.Randomizer _randomizer;
        private AreaManager _areaManager;
        
        /// <summary>
        ///     The name of the area object
        /// </summary>
        public abstract string GetName();
        
        /// <summary>
        ///     Returns a random location in the area based on its implementation
        /// </summary>
        public abstract Location GetRandomLocation();

        /// <summary>
        ///     Returns the coefficient that will make a random seed stable.
        /// </summary>
        public int Seed
        {
            get => _seed;
            set
            {
                _seed = value;
                // Zero is treated like the negative default, so it gives an unseeded randomizer
                // rather than a seed of zero.
                if (_seed <= 0)
                {
                    _randomizer = new Tools.Randomizer();
                    return;
                }
                
                _randomizer = new Tools.Randomizer(_seed);
            }
        }
        
        /// <summary>
        ///     The randomizer to be used to get random values
        /// </summary>
        protected Tools.Randomizer Randomizer
        {
            get
            {
                // Built on first use so that a seed changed before any draw still takes effect.
                if(_randomizer == null)
                    Seed = _seed;
                return _randomizer;
            }
        }
        
        protected virtual void OnEnable()
        {
            if(_selfRegisterWhenActive)
                Register();
        }

        protected virtual void OnDisable()
        {
            if(_selfRegisterWhenActive)
                Unregister();
        }
        
        /// <summary>
        ///     Fetches all extra data of the area
        /// </summary>
        public Dictionary<string, string> GetAllExtraData()
        {
            // Returns the live dictionary rather than a copy, so changes made by the caller change
            // the area.
            return _extraData;
        }
        
        /// <summary>
        ///     Clears all extra data of the area
        /// </summary>
        public void ClearExtraData()
        {
            _extraData.Clear();
        }

        /// <summary>
        ///     Adds an extra data to the area
        /// </summary>
        public void AddExtraData(string key, string value)
        {
            _extraData[key] = value;
        }
        
        /// <summary>
        ///     Removes an extra data from the area
        /// </summary>
        public void RemoveExtraData(string key)
        {
            if (_extraData.ContainsKey(key))
            {
                _extraData.Remove(key);
            }
        }
        
        /// <summary>
        ///     Fetches an extra data by its key
        /// </summary>
        public string GetExtraData(string key)
        {
            if (_extraData.ContainsKey(key))
            {
                return _extraData[key];
            }

            // A missing key and a stored empty value both give an empty string.
            return string.Empty;
        }
        
        /// <summary>
        ///     Registers the area to the area manager
        /// </summary>
        public void Register()
        {
            // The manager is looked up on every call with a scene search. If none exists,
            // registration is silently skipped.
            _areaManager = FindObjectOfType<AreaManager>();
            if (null == _areaManager)
                return;

            // The first area registered under a name wins, and later areas with the same name are
            // not added.
            if (_areaManager.GetArea(GetName()) == null)
                _areaManager.AddArea(this);
        }
        
        /// <summary>
        ///     Unregisters the area from the area manager
        /// </summary>
        public void Unregister()
        {
            // The cached manager is reused, and a search runs only if this area never registered.
            if (_areaManager == null)
                 _areaManager = FindObjectOfType<AreaManager>();
            
            if (null == _areaManager)
                return;
            
            // Removes this area itself, not another area that shares its name.
            _areaManager.RemoveArea(this);
        }
    }
}
