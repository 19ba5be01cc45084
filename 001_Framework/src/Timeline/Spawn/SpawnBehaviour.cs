/*
 * Timeline behaviour that spreads spawn requests over its clip's duration and sends them to the
 * bound SpawnManager. On each play it builds a list of countdown times from the settings SpawnClip
 * copied in, using the clip's Randomizer. On each frame it lowers every countdown by the frame's
 * delta time and flags the ones that cross below zero. It then turns each flag into one request
 * with a random type and area. In play mode the requests go to Spawn, and in edit mode they go to
 * SpawnTempGizmo for preview.
 */
using System;
using System.Collections.Generic;
using Framework.Spawn;
using Framework.Tools;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Framework.Timeline.Spawn
{
        public class SpawnBehaviour : SpawnBehaviourBase
        {
                /// <summary>
                /// Seconds left until each planned spawn; an entry goes negative once it has passed
                /// and stays negative.
                /// </summary>
                private readonly List<float> _spawnTimes = new List<float>();
                /// <summary>
                /// Index-aligned with _spawnTimes; an entry is true while a passed spawn time has
                /// not yet been turned into a request.
                /// </summary>
                private readonly List<bool> _toTriggers = new List<bool>();

                /// <summary>
                /// SpawnClip assigns its own list instances here, so these are shared with the clip
                /// rather than copied.
                /// </summary>
                [SerializeField] private List<string> _types;
                [SerializeField] private List<string> _areas;

                public string DisplayName { get; set; }
                public double ClipStart { get; set; }
                public double ClipEnd { get; set; }
                public SpawnClip.AmountType AmountType { get; set; }
                public Vector2 AmountMinMax { get; set; }
                public SpawnClip.SpawnInterval SpawnInterval { get; set; }
                public Framework.Tools.Randomizer Randomizer { get; set; }
                public List<string> Types
                {
                        get => _types;
                        set => _types = value;
                }

                public List<string> Areas
                {
                        get => _areas;
                        set => _areas = value;
                }

                public override void OnBehaviourPlay(Playable playable, FrameData info)
                {
                        Debug.Log("[SpawnBehaviour] > OnBehaviourPlay (" + DisplayName + ")");
                        // Regenerating here discards any pending flags, so each play or resume
                        // builds a new schedule counted from that moment.
                        GenerateSpawnTimes(playable);
                }

                public override void OnBehaviourPause(Playable playable, FrameData info)
                {
                        Debug.Log("[SpawnBehaviour] > OnBehaviourPause (" + DisplayName + ")");
                }

                public override void ProcessFrame(Playable playable, FrameData info, object playerData)
                {
                        SpawnManager spawnManager = playerData as SpawnManager;

                        // With no SpawnManager bound, the countdowns are not advanced at all.
                        if (spawnManager != null)
                        {
                                // Countdowns are advanced before counting, so a planned time of 0
                                // fires on the first frame with a positive delta.
                                UpdateSpawnTimes(info.deltaTime);

                                int toSpawnAmount = GetNumberToSpawn();
                                for(int index = 0 ; index < toSpawnAmount ; index++)
                                {
                                        // Type and area are drawn independently for each request
                                        // through Randomizer.Range with 0 and the list count.
                                        string type = _types[Randomizer.Range(0, _types.Count)];
                                        string area = _areas[Randomizer.Range(0, _areas.Count)];

                                        // Outside play mode, scrubbing or previewing in the editor
                                        // only draws temporary gizmos instead of spawning.
                                        if (Application.isPlaying)
                                        {
                                                Debug.Log("[SpawnBehaviour] > ProcessFrame (" + DisplayName + ") > spawnManager.Spawn(" + type + ", " + area + ")");
                                                var request = new SpawnRequest
                                                {
                                                        AreaName = area,
                                                        TypeName = type,
                                                };
                                                spawnManager.Spawn(request);
                                        }
                                        else
                                        {
                                                Debug.Log("[SpawnBehaviour] > ProcessFrame (" + DisplayName + ") > spawnManager.SpawnTempGizmo(" + type + ", " + area + ")");
                                                var request = new SpawnRequest
                                                {
                                                        AreaName = area,
                                                        TypeName = type,
                                                };
                                                spawnManager.SpawnTempGizmo(request);    
                                        }
                                }
                        }
                }

                private void GenerateSpawnTimes(Playable playable)
                {
                        _spawnTimes.Clear();
                        _toTriggers.Clear();
                        
                        float clipDuration = (float) playable.GetDuration();
                        // One value is drawn from the AmountMinMax range per generation, and
                        // AmountType decides what that value means.
                        float value = Randomizer.Range(AmountMinMax.x, AmountMinMax.y);
                        int amount = 0;

                        // The value is truncated toward zero. For example, fixedNumber with a
                        // drawn 3.7 gives 3 spawns, and numberPerSecond on a 4 s clip at 1.5 per
                        // second gives 6. A result below 1 gives no spawns.
                        switch (AmountType)
                        {
                                case SpawnClip.AmountType.fixedNumber: amount = (int) value; break;
                                case SpawnClip.AmountType.numberPerSecond: amount = (int) (clipDuration * value); break;
                        }

                        switch (SpawnInterval)
                        {
                                case SpawnClip.SpawnInterval.random:
                                        for (int i = 0; i < amount; i++)
                                        {
                                                // Each time is drawn by Randomizer.Range between 0
                                                // and the clip duration less 0.1 s.
                                                _spawnTimes.Add(Randomizer.Range(0f, clipDuration - 0.1f));
                                        }
                                        break;
                                
                                case SpawnClip.SpawnInterval.equal:
                                        // Spacing is the duration divided by the amount, with the
                                        // first spawn at 0, so a 4 s clip with 4 spawns plans 0,
                                        // 1, 2 and 3 s. With an amount of 0 the loop never runs.
                                        float sumTimes = 0;
                                        float spawnDuration = clipDuration / amount;
                                        for (int i = 0; i < amount; i++)
                                        {
                                                _spawnTimes.Add(sumTimes);
                                                sumTimes += spawnDuration;
                                        }
                                        break;
                        }

                        // One cleared flag per planned time keeps the two lists index-aligned.
                        for (int i = 0; i < amount; i++)
                        {
                                _toTriggers.Add(false);
                        }
                }

                private void UpdateSpawnTimes(float deltaTime)
                {
                        for (int i = 0; i < _spawnTimes.Count; i++)
                        {
                                // A spawn fires only on the frame its countdown crosses from zero
                                // or above to below zero, so it fires once. A zero delta, or a
                                // time that is already negative, changes nothing.
                                bool previousPositive = _spawnTimes[i] >= 0;
                                _spawnTimes[i] -= deltaTime;
                                bool actuallyNegative = _spawnTimes[i] < 0;
                                
                                if (previousPositive && actuallyNegative)
                                {
                                        _toTriggers[i] = true;
                                }
                        }
                }

                private int GetNumberToSpawn()
                {
                        var numberToSpawn = 0;
                        // When either list is null or empty, the method logs an error and returns
                        // 0 without clearing any flags. Those spawns stay pending and all fire on
                        // the next frame in which both lists have entries.
                        if (_types == null || _types.Count == 0) 
                        {
                                Debug.LogError("[SpawnBehaviour] > IsRightTimeToSpawn (" + DisplayName + ") - types is null or empty");
                                return numberToSpawn;
                        }
                        if (_areas == null || _areas.Count == 0) 
                        {
                                Debug.LogError("[SpawnBehaviour] > IsRightTimeToSpawn (" + DisplayName + ") - areas is null or empty");
                                return numberToSpawn;
                        }

                        // Counts and clears every raised flag, so several spawns passed in one
                        // large frame step are all sent in the same frame.
                        for (int i = 0; i < _toTriggers.Count; i++)
                        {
                                if (_toTriggers[i])
                                {
                                        _toTriggers[i] = false;
                                        numberToSpawn++;
                                }
                        }

                        return numberToSpawn;
                }
        }
}
