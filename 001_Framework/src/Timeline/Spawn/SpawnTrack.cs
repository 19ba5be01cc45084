/*
 * Timeline track bound to a SpawnManager that holds any SpawnClipBase clip. Before each
 * SpawnClip's playable is built, it copies the clip's display name and its start and end times
 * onto the asset and gives the asset a seed. It then lets the base track build the playable. The
 * lifecycle methods only log.
 */
using System.ComponentModel;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Framework.Spawn;

namespace Framework.Timeline.Spawn
{
        [TrackColor(0.843137f, 0.498039f, 0.160784f)]
        [TrackClipType(typeof(SpawnClipBase))]
        [TrackBindingType(typeof(SpawnManager))]
        [DisplayName("Framework/SpawnTrack")]
        public class SpawnTrack : TrackAsset
        {
                /// <summary>
                /// The seed to use for this clip. Must be above 0
                /// </summary>
                [SerializeField] private int _seed = -1;

                private void Awake()
                {
                        Debug.Log("SpawnTrack - Awake (" + name + ")");
                }

                private void OnEnable()
                {
                        Debug.Log("SpawnTrack - OnEnable (" + name + ")");
                }

                private void OnDisable()
                {
                        Debug.Log("SpawnTrack - OnDisable (" + name + ")");
                }

                private void OnDestroy()
                {
                        Debug.Log("SpawnTrack - OnDestroy (" + name + ")");
                }

                protected override Playable CreatePlayable(PlayableGraph graph, GameObject gameObject, TimelineClip clip)
                {
                        // Only SpawnClip assets get names, times and seeds; other clips, such as
                        // population-limit clips, go straight to the base.
                        SpawnClip spawnClip = clip.asset as SpawnClip;
                        if (spawnClip != null)
                        {
                                Debug.Log("SpawnTrack - CreatePlayable (" + name + "/" + spawnClip.DisplayName + ")");
                                // The display name is set before the seed is derived from it, so
                                // renaming a clip changes its seed.
                                spawnClip.DisplayName = clip.displayName;
                                spawnClip.ClipStart = clip.start;
                                spawnClip.ClipEnd = clip.end;
                                
                                // A track seed of 0 or below is passed through unchanged and gives
                                // each clip an unseeded Randomizer. A positive seed is added to
                                // the clip name's hash, so seed 5 with a hash of -12 gives Abs(-7)
                                // = 7, and a sum of 0 falls back to unseeded.
                                if (_seed <= 0)
                                {
                                        spawnClip.Seed = _seed;
                                }
                                else
                                {
                                        spawnClip.Seed = Mathf.Abs(_seed + spawnClip.DisplayName.GetHashCode());
                                }
                        }
                        
                        return base.CreatePlayable(graph, gameObject, clip);
                }
        }
}
