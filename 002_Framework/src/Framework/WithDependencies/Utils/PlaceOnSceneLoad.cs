/*
 * Repositions this object whenever a string scene-load event fires. Each time, it looks up the
 * AreaManager, gathers the areas it can resolve from the configured names in list order, and picks
 * the first one or a random one. It then moves the object to that area's transform, or to a random
 * location in it, plus _areaPlacementOffset. With no manager or no resolved area it falls back to
 * the offset position with identity rotation.
 */
using Framework.Area;
using Framework.Tools;
using ScriptableObjectArchitecture;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.WithDependencies.Utils
{
    public class PlaceOnSceneLoad : MonoBehaviour
    {
        public enum PlacementType
        {
            Center,
            Random
        }

        public enum AreaSelectionMethod
        {
            First,
            Random,
        }

        [SerializeField]
        private StringGameEvent _sceneLoaded = null;
        [SerializeField]
        private List<string> _viablePlacementAreaNames = new List<string>();
        [SerializeField]
        private AreaSelectionMethod _areaSelectionMethod = default;
        /// <summary>
        /// Below zero, as with the default -1, Awake builds an unseeded Randomizer; a value of zero
        /// or above is passed as the seed.
        /// </summary>
        [SerializeField]
        private int _placementRandomSeed = -1;
        [SerializeField]
        private Vector3 _areaPlacementOffset = Vector3.zero;
        [SerializeField]
        private PlacementType _areaPlacementType = default;

        AreaManager _areaManager;
        /// <summary>
        /// Reused and cleared on every event, so areas from a previous scene do not carry over.
        /// </summary>
        List<Framework.Area.Area> _placementAreas = new List<Framework.Area.Area>();

        /// <summary>
        /// Custom randoizer to ensure consistent behaviour in multiple scenes using the same random seed/tree behaviour
        /// </summary>
        Randomizer _randomizer;

        private void Awake()
        {
            // Built once and reused, so successive scene loads draw successive values from one
            // Randomizer rather than restarting it.
            if (_placementRandomSeed < 0)
            {
                _randomizer = new Randomizer();
            }
            else
            {
                _randomizer = new Randomizer(_placementRandomSeed);
            }
        }

        private void OnEnable()
        {
            _sceneLoaded.AddListener(OnSceneLoaded);
        }

        private void OnDisable()
        {
            _sceneLoaded.RemoveListener(OnSceneLoaded);
        }

        private void OnSceneLoaded(string scene)
        {
            _areaManager = FindObjectOfType<AreaManager>();
            if (_areaManager != null)
            {
                _placementAreas.Clear();

                for (int i = 0; i < _viablePlacementAreaNames.Count; i++)
                {
                    Framework.Area.Area placementArea = _areaManager.GetArea(_viablePlacementAreaNames[i]);
                    // Names the manager cannot resolve are skipped, so the indexes below refer
                    // only to resolved areas.
                    if (placementArea != null)
                    {
                        _placementAreas.Add(placementArea);
                    }
                }

                if (_placementAreas.Count < 1)
                {
                    PlaceAtOrigin();
                    return;
                }

                switch (_areaSelectionMethod)
                {
                    case AreaSelectionMethod.First:
                        PlaceAtArea(_placementAreas[0]);
                        break;
                    case AreaSelectionMethod.Random:
                        // Each Random-mode placement draws one value from the shared _randomizer,
                        // with Count passed as the upper bound.
                        PlaceAtArea(_placementAreas[_randomizer.Range(0, _placementAreas.Count)]);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                PlaceAtOrigin();
            }
        }

        /// <summary>
        /// The offset becomes the world position, so an offset of (0, 1, 0) puts the object one
        /// unit above the world origin.
        /// </summary>
        private void PlaceAtOrigin()
        {
            //Zero out
            transform.position = _areaPlacementOffset;
            transform.rotation = Quaternion.identity;
        }

        private void PlaceAtArea(Framework.Area.Area area)
        {
            switch (_areaPlacementType)
            {
                case PlacementType.Center:
                    // The offset is added in world space and is not rotated by the area, so an
                    // area at (10, 0, 5) with offset (0, 1, 0) gives (10, 1, 5).
                    transform.position = area.transform.position + _areaPlacementOffset;
                    transform.rotation = area.transform.rotation;
                    break;
                case PlacementType.Random:
                    Framework.Area.Area.Location location = area.GetRandomLocation();
                    transform.position = location.Position + _areaPlacementOffset;
                    transform.rotation = location.Rotation;
                    break;
                default:
                    break;
            }
        }
    }
}
