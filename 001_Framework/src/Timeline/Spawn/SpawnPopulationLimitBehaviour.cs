/*
 * Timeline behaviour that pushes a set of per-name population limits into the bound SpawnManager
 * once per play. When ResetAtClipEnd is set, it clears those overrides again when the clip pauses
 * or ends.
 */
using Framework.SerializableDic;
using Framework.Spawn;
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.Timeline.Spawn
{
        public class SpawnPopulationLimitBehaviour : SpawnBehaviourBase
        {
                public SerializableDic<string, int> Limits { get; internal set; }
                public bool ResetAtClipEnd { get; internal set; }

                /// <summary>
                /// Reset on each play, this flag stops ProcessFrame from sending the limits again
                /// on every frame.
                /// </summary>
                private bool _limitSet;
                /// <summary>
                /// Kept from the frame the limits were set, so OnBehaviourPause can clear them
                /// without a binding.
                /// </summary>
                private SpawnManager _spawnManager;

                public override void OnBehaviourPlay(Playable playable, FrameData info)
                {
                        _limitSet = false;
                }

                public override void OnBehaviourPause(Playable playable, FrameData info)
                {
                        if (ResetAtClipEnd && _spawnManager != null)
                        {
                                // Only the keys of this clip's limits are cleared, copied into a
                                // new list.
                                _spawnManager.ClearOverridedLimits(new System.Collections.Generic.List<string>(Limits.Keys));
                        }
                }

                public override void ProcessFrame(Playable playable, FrameData info, object playerData)
                {
                        if (_limitSet)
                                return;

                        _spawnManager = playerData as SpawnManager;

                        // Without a bound manager the flag stays false, so the limits are sent on
                        // the first frame in which a manager is bound.
                        if (_spawnManager == null)
                                return;

                        foreach (var limit in Limits)
                        {
                                _spawnManager.OverrideLimit(limit.Key, limit.Value);
                        }

                        _limitSet = true;
                }
        }
}
