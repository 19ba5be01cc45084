/*
 * Empty common base class for the spawn behaviours, derived from PlayableBehaviour.
 */
using UnityEngine.Playables;

namespace Framework.Timeline.Spawn
{
    public class SpawnBehaviourBase : PlayableBehaviour
    {
    }
}
