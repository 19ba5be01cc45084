/*
 * Runs a fade cycle on the scene's MainCameraFader after a game event. It waits
 * _delayBeforeFading, fades to 1 over _fadeDuration, raises an optional follow-up event, waits
 * _delayBeforeFadingOut, then fades to 0 over the same duration. The fader is looked up once in
 * Awake, and the listener is kept from Awake until OnDestroy.
 */
using ScriptableObjectArchitecture;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.WithDependencies.Utils
{
    using System.Collections;
    using Framework.Tools;
    using UnityEngine;

    public class FadeOnEvent : MonoBehaviour
    {
        [Header("Event")]
        [SerializeField]
        private GameEventBase _eventToListen;
        [SerializeField]
        private GameEventBase _eventToFireOnFade; // Fired after the first fade is complete

        [Header("Fade Settings")]
        [SerializeField]
        private float _delayBeforeFading = 2f;
        [SerializeField]
        private float _fadeDuration = 3f;
        [SerializeField]
        private float _delayBeforeFadingOut = 3f;

        private MainCameraFader _screenFader;
        /// <summary>
        /// Set when a cycle starts and cleared when the fade-in finishes. Events during the first
        /// delay or the fade-in are therefore ignored, but one that arrives during the fade-out
        /// delay starts a new cycle.
        /// </summary>
        private bool _isFading;

        private void Awake()
        {
            _screenFader = FindObjectOfType<MainCameraFader>();
            // The listener is added once in Awake and removed when this component is destroyed.
            _eventToListen.AddListener(OnEventRaised);
        }

        private void OnDestroy()
        {
            _eventToListen.RemoveListener(OnEventRaised);
        }

        private void OnEventRaised()
        {
            if (_screenFader != null && !_isFading)
            {
                _isFading = true;
                StartCoroutine(DelayedFadeIn(_delayBeforeFading));
            }
        }

        private IEnumerator DelayedFadeIn(float delay)
        {
            yield return new WaitForSeconds(delay);
            // Subscribed just before fading in and removed in OnFadeFinished before the fade-out
            // starts, so the fade-out's completion does not call OnFadeFinished.
            _screenFader.FadeFinished += OnFadeFinished;
            _screenFader.DoFade(1f, _fadeDuration);
        }

        private void OnFadeFinished(float a)
        {
            _isFading = false;

            if (_eventToFireOnFade)
            {
                _eventToFireOnFade.Raise();
            }

            if (_screenFader != null)
            {
                _screenFader.FadeFinished -= OnFadeFinished;
                StartCoroutine(DelayedFadeOut(_delayBeforeFadingOut));
            }
        }

        private IEnumerator DelayedFadeOut(float delay)
        {
            yield return new WaitForSeconds(delay);
            if (_screenFader != null) _screenFader.DoFade(0f, _fadeDuration);
        }
    }

}
