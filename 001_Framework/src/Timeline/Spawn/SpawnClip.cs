/*
 * Timeline clip asset for one spawn wave. It stores the types, areas and amount settings and hands
 * them to a new SpawnBehaviour when the graph builds the clip. SpawnTrack sets DisplayName, the
 * clip times and Seed on it just before that, and the Seed setter replaces the Randomizer that
 * CreatePlayable passes on. The behaviour receives the clip's own Randomizer and lists rather than
 * copies.
 */
using System.Collections.Generic;
using Framework.Spawn;
using Framework.Tools;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Framework.Timeline.Spawn
{
        public class SpawnClip : SpawnClipBase
        {
                [SerializeField] private List<string> _types = new List<string>();
                [SerializeField] private List<string> _areas = new List<string>();
                
                [SerializeField] private AmountType _amountType;
                [SerializeField] private Vector2 _amountMinMax = new Vector2(1,1);
                [SerializeField] private SpawnInterval _spawnInterval;
                
                /// <summary>
                /// A value of -1 means unseeded. The field is not serialized, so it stays at -1
                /// until SpawnTrack assigns a seed.
                /// </summary>
                private int _seed = -1;
                private Randomizer _randomizer;

                public int Seed
                {
                        get => _seed;
                        // Every assignment builds a new Randomizer: zero or a negative value gives
                        // an unseeded one, and a positive value gives one built from that seed.
                        set
                        {
                                _seed = value;

                                if (_seed <= 0)
                                {
                                        _randomizer = new Randomizer();
                                        return;
                                }

                                _randomizer = new Randomizer(_seed);
                        }
                }

                protected Randomizer Randomizer
                {
                        get
                        {
                                // The Randomizer is created lazily by running the setter again
                                // with the stored seed, so a clip that was never given a seed gets
                                // an unseeded Randomizer.
                                if (_randomizer == null)
                                {
                                        Seed = _seed;
                                }
                                
                                return _randomizer;
                        }
                }

                public string DisplayName { get; set; }
                public double ClipStart { get; set; }
                public double ClipEnd { get; set; }

                public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
                {
                        ScriptPlayable<SpawnBehaviour> playable = ScriptPlayable<SpawnBehaviour>.Create(graph);
                        SpawnBehaviour spawnControlBehaviour = playable.GetBehaviour();
                        
                        spawnControlBehaviour.DisplayName = DisplayName;
                        spawnControlBehaviour.ClipStart = ClipStart;
                        spawnControlBehaviour.ClipEnd = ClipEnd;
                        // The lists are passed by reference, so the behaviour sees later edits to
                        // the clip's lists.
                        spawnControlBehaviour.Types = _types;
                        spawnControlBehaviour.Areas = _areas;
                        spawnControlBehaviour.AmountType = _amountType;
                        spawnControlBehaviour.AmountMinMax = _amountMinMax;
                        spawnControlBehaviour.SpawnInterval = _spawnInterval;
                        // Playables built between two Seed assignments all receive the same
                        // Randomizer instance.
                        spawnControlBehaviour.Randomizer = Randomizer;

                        Debug.Log("[SpawnClip] > CreatePlayable (" + DisplayName + ")");
                        return playable;
                }

                /// <summary>
                /// With fixedNumber the drawn amount is the count, and with numberPerSecond it is
                /// multiplied by the clip duration.
                /// </summary>
                public enum AmountType
                {
                        fixedNumber,
                        numberPerSecond,
                }
                
                /// <summary>
                /// With random, each spawn time is drawn independently; with equal, the times are
                /// spaced evenly from the clip start.
                /// </summary>
                public enum SpawnInterval
                {
                        random,
                        equal,
                }
        }
}
