/*
 * Fades the main camera's view to and from a solid colour. Awake builds an overlay, a world-space
 * Canvas with a CanvasGroup and an Image, as a child of Camera.main. DoFade, or its shortcuts
 * DoFadeIn and DoFadeOut, stops any running fade and starts ApplyFade, which lerps the CanvasGroup
 * alpha over the chosen duration through UpdateImageAlpha and then invokes FadeFinished.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Framework.Tools
{

    [AddComponentMenu("Framework/Tools/Main Camera Fader")]
    public class MainCameraFader : MonoBehaviour
    {
        #region Fields

        [Header("Default Settings")]
        [SerializeField]
        private Color _fadeDefaultColor = Color.black;

        [SerializeField]
        private float _fadeDefaultDuration = 3;

        /// <summary>
        /// Unity does not serialize delegate types, so listeners are assigned in code through
        /// FadeFinished.
        /// </summary>
        [SerializeField]
        private Action<float> _fadeFinished = default;

        [SerializeField]
        private bool _startActive = false;

        // Non SerializeField

        private CanvasGroup _fadeCanvasGroup = null;

        private Image _fadeImage = null;

        private IEnumerator _fadeRoutine = null;

        private float _currentFadeDuration = 0;

        #endregion Fields

        #region Properties

        public Action<float> FadeFinished { get => _fadeFinished; set => _fadeFinished = value; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Needs Camera.main at Awake time; the overlay sits 0.03 units in front of the camera and
        /// is parented to it, so it follows every camera move.
        /// </summary>
        private void Awake()
        {
            var fadeObject = new GameObject();
            fadeObject.transform.parent = Camera.main.transform;
            fadeObject.transform.localPosition = new Vector3(0f, 0f, 0.03f);
            fadeObject.transform.localEulerAngles = Vector3.zero;
            fadeObject.transform.name = "MainCameraFaderObject";

            var canvas = fadeObject.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.WorldSpace;
            canvas.sortingOrder = 100;

            _fadeCanvasGroup = fadeObject.AddComponent<CanvasGroup>();
            _fadeCanvasGroup.interactable = false;

            _fadeImage = fadeObject.AddComponent<Image>();
            _fadeImage.color = _fadeDefaultColor;
            _fadeImage.raycastTarget = false;

            var rectTransform = fadeObject.GetComponent<RectTransform>();
            rectTransform.anchorMin = new Vector2(1, 0);
            rectTransform.anchorMax = new Vector2(0, 1);
            rectTransform.pivot = new Vector2(0.5f, 0.5f);
            rectTransform.sizeDelta = new Vector2(0.2f, 0.2f);
            rectTransform.localScale = new Vector2(2, 2);

            if (_startActive)
            {
                _fadeCanvasGroup.alpha = 1;
            }
            else
            {
                _fadeCanvasGroup.alpha = 0;
            }

            _fadeCanvasGroup.gameObject.SetActive(true);
        }

        public void DoFadeIn()
        {
            DoFade(1);
        }

        public void DoFadeOut()
        {
            DoFade(0);
        }

        /// <summary>
        /// target is the CanvasGroup alpha, with 1 covering the view and 0 clearing it; the new
        /// fade starts from the current alpha, so a fade cut short carries on from where it
        /// stopped.
        /// </summary>
        public void DoFade(float target, float? duration = null, Color? col = null)
        {
            var newColor = col ?? _fadeDefaultColor;
            _currentFadeDuration = duration ?? _fadeDefaultDuration;

            if (_fadeImage.color != newColor)
            {
                _fadeImage.color = newColor;
            }

            if (_fadeRoutine != null)
            {
                StopCoroutine(_fadeRoutine);
            }

            if (_fadeCanvasGroup != null)
            {
                _fadeRoutine = ApplyFade(_fadeCanvasGroup.alpha, target);
                StartCoroutine(_fadeRoutine);
            }
        }

        private IEnumerator ApplyFade(float alphaFrom, float alphaTo)
        {
            float timeSpent = 0f;

            UpdateImageAlpha(alphaFrom);
            // A zero duration skips the loop and sets alphaTo after one frame; with duration 3 and
            // a steady deltaTime of 0.5, alpha reaches the midpoint after three frames.
            while (timeSpent < _currentFadeDuration)
            {
                timeSpent += Time.deltaTime;

                float normalizedTime = Mathf.Clamp01(timeSpent / _currentFadeDuration);
                float newAlpha = Mathf.Lerp(alphaFrom, alphaTo, normalizedTime);
                UpdateImageAlpha(newAlpha);

                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
            UpdateImageAlpha(alphaTo);

            // Listeners get the target alpha, so one callback can tell a finished fade-in (1) from
            // a fade-out (0).
            _fadeFinished?.Invoke(alphaTo);
        }

        /// <summary>
        /// The overlay is switched off when alpha is exactly 0 and back on for any other value; the
        /// coroutine runs on this component, so deactivating the overlay does not stop it.
        /// </summary>
        private void UpdateImageAlpha(float alphaValue)
        {
            if (_fadeCanvasGroup == null)
            {
                return;
            }

            if (!_fadeCanvasGroup.gameObject.activeSelf)
            {
                _fadeCanvasGroup.gameObject.SetActive(true);
            }

            _fadeCanvasGroup.alpha = alphaValue;

            if (alphaValue == 0 && _fadeCanvasGroup.gameObject.activeSelf)
            {
                _fadeCanvasGroup.gameObject.SetActive(false);
            }
        }


        #endregion Methods
    }
}
