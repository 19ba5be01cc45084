/*
 * Track mixer that blends the color and font size of all text switcher clips into the bound
 * TextMeshProUGUI and takes the text of the heaviest clip. It stores the component's original
 * values on the first frame that has a binding. It uses those values to fill any weight the clips
 * leave unused, and restores them when the playable is destroyed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Framework.Timeline.TextSwitcher
{
        public class TextMeshProSwitcherMixerBehaviour : PlayableBehaviour
        {
                private Color m_DefaultColor;
                private float m_DefaultFontSize;
                private string m_DefaultText;

                private TextMeshProUGUI m_TrackBinding;
                private bool m_FirstFrameHappened;

                public override void ProcessFrame(Playable playable, FrameData info, object playerData)
                {
                        m_TrackBinding = playerData as TextMeshProUGUI;

                        if (m_TrackBinding == null)
                                return;

                        // Defaults are captured once per graph and only reset in
                        // OnPlayableDestroy, so values written on later frames are never taken as
                        // defaults.
                        if (!m_FirstFrameHappened)
                        {
                                m_DefaultColor = m_TrackBinding.color;
                                m_DefaultFontSize = m_TrackBinding.fontSize;
                                m_DefaultText = m_TrackBinding.text;

                                m_FirstFrameHappened = true;
                        }

                        int inputCount = playable.GetInputCount();

                        Color blendedColor = Color.clear;
                        float blendedFontSize = 0;
                        float totalWeight = 0f;
                        float greatestWeight = 0f;
                        int contributingInputs = 0;

                        for (int i = 0; i < inputCount; i++)
                        {
                                float inputWeight = playable.GetInputWeight(i);
                                ScriptPlayable<TextMeshProSwitcherBehaviour>
                                        inputPlayable = (ScriptPlayable<TextMeshProSwitcherBehaviour>)playable.GetInput(i);
                                TextMeshProSwitcherBehaviour input = inputPlayable.GetBehaviour();

                                // These are weighted sums: with inputs at weights 0.25 and 0.75
                                // and sizes 20 and 40, the blended size is 5 + 30 = 35.
                                blendedColor += input.Color * inputWeight;
                                blendedFontSize += input.FontSize * inputWeight;
                                totalWeight += inputWeight;

                                // The comparison is strictly greater, so a zero-weight input never
                                // sets the text, and on a tie the earlier input wins.
                                if (inputWeight > greatestWeight)
                                {
                                        m_TrackBinding.text = input.Text;
                                        greatestWeight = inputWeight;
                                }

                                if (!Mathf.Approximately(inputWeight, 0f))
                                {
                                        contributingInputs++;
                                }
                        }

                        // Unused weight goes to the defaults, so one clip at weight 0.5 with size
                        // 30 over a default of 14 gives 15 + 7 = 22. The font size is rounded to a
                        // whole number.
                        m_TrackBinding.color = blendedColor + m_DefaultColor * (1f - totalWeight);
                        m_TrackBinding.fontSize = Mathf.RoundToInt(blendedFontSize + m_DefaultFontSize * (1f - totalWeight));

                        // Falls back to the default text when no input, or more than one,
                        // contributes and the default's share outweighs the heaviest clip. A
                        // single fading clip keeps its text even at low weight.
                        if (contributingInputs != 1 && (1f - totalWeight > greatestWeight))
                        {
                                m_TrackBinding.text = m_DefaultText;
                        }
                }

                public override void OnPlayableDestroy(Playable playable)
                {
                        // Cleared first, so the next graph captures fresh defaults even when there
                        // is no binding to restore.
                        m_FirstFrameHappened = false;

                        if (m_TrackBinding == null)
                                return;

                        m_TrackBinding.color = m_DefaultColor;
                        m_TrackBinding.fontSize = m_DefaultFontSize;
                        m_TrackBinding.text = m_DefaultText;
                }
        }
}
