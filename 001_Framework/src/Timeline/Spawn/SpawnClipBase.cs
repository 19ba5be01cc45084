/*
 * Abstract base class, so SpawnTrack can hold any clip asset derived from it.
 */
using UnityEngine.Playables;

namespace Framework.Timeline.Spawn
{
    public abstract class SpawnClipBase : PlayableAsset
    {
    }
}
