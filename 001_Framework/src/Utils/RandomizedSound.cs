/*
 * Plays one audio source picked at random from a list, which is gathered from this object and its
 * children when empty or unassigned; Awake can also set every source's volume.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Framework.Utils
{
    public class RandomizedSound : MonoBehaviour
    {
        [SerializeField] private bool _forceVolumeOnStart = false;
        [SerializeField] private float _forcedVolume = 1f;
        [SerializeField] private List<AudioSource> _audioSources = null;

        private void Awake()
        {
            if (null == _audioSources)
            {
                _audioSources = new List<AudioSource>();
            }

            //Auto Gather
            if (0 == _audioSources.Count)
            {
                // GetComponentsInChildren includes this GameObject's own components and, by
                // default, only active ones.
                AudioSource[] sources = GetComponentsInChildren<AudioSource>();
                if (0 != sources.Length)
                {
                    _audioSources.AddRange(sources);
                }
            }

            if (_forceVolumeOnStart)
            {
                SetVolume(_forcedVolume);
            }
        }

        public void SetVolume(float volume)
        {
            foreach (var item in _audioSources)
            {
                item.volume = volume;
            }
        }

        public void Play()
        {
            if (null != _audioSources && 0 < _audioSources.Count)
            {
                // Uniform pick among Count sources, max exclusive; calling Play on a source
                // already playing restarts it.
                int randomIndex = Random.Range(0, _audioSources.Count);
                _audioSources[randomIndex].Play();
            }
        }
    }
}
