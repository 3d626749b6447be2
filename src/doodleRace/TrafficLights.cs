/*
 * Runs the start countdown lights. activate shows the white and colour lines and shrinks every
 * light to zero. After a delay, it grows each coloured light in child order with an ease-out
 * cubic, plays a numbered sound as each one starts, and raises onCompleteEvent after the last.
 * pause shows the button line at full size instead. On the next activate, those buttons shrink
 * with the remaining delay and the line is hidden when the delay reaches zero. All timing uses
 * unscaled time.
 */
using System;
using UnityEngine;

namespace doodleRace
{
    public class TrafficLights : MonoBehaviour
    {
        public Action onCompleteEvent;

        private Transform _whiteLineTransform;
        private Transform _buttonLineTransform;
        private Transform _colorLineTransform;

        private Transform[] _lightTransforms;
        private Transform[] _buttonTransforms;

        /// <summary>
        /// -1 means no light sequence is running; only activate sets it to 0.
        /// </summary>
        private int _currentLightIndex = -1;
        private float _alphaLerp;
        private float _delay;

        public void activate()
        {
            gameObject.SetActive(true);
            _whiteLineTransform.gameObject.SetActive(true);
            _colorLineTransform.gameObject.SetActive(true);
            reset();

            _currentLightIndex = 0;
            _alphaLerp = 0;
            _delay = 1.0f;
        }

        public void deactivate()
        {
            gameObject.SetActive(false);
        }

        public void pause()
        {
            gameObject.SetActive(true);
            _whiteLineTransform.gameObject.SetActive(false);
            _buttonLineTransform.gameObject.SetActive(true);
            _colorLineTransform.gameObject.SetActive(false);
            reset();
        }

        private void reset()
        {
            for (int i = 0; i < _lightTransforms.Length; i++)
            {
                Transform t = _lightTransforms[i];
                t.localScale = Vector3.zero;
            }

            for (int i = 0; i < _buttonTransforms.Length; i++)
            {
                Transform t = _buttonTransforms[i];
                t.localScale = Vector3.one;
            }
        }

        private void Awake()
        {
            _whiteLineTransform = transform.Find("WhiteLine");
            _buttonLineTransform = transform.Find("ButtonLine");
            _colorLineTransform = transform.Find("ColorLine");

            // Default look: white and colour lines shown, button line hidden.
            _whiteLineTransform.gameObject.SetActive(true);
            _buttonLineTransform.gameObject.SetActive(false);
            _colorLineTransform.gameObject.SetActive(true);

            // Lights grow in the order of ColorLine's children.
            _lightTransforms = new Transform[_colorLineTransform.childCount];
            for (int i = 0; i < _colorLineTransform.childCount; i++)
            {
                _lightTransforms[i] = _colorLineTransform.GetChild(i);
            }//--for//

            _buttonTransforms = new Transform[_buttonLineTransform.childCount];
            for (int i = 0; i < _buttonLineTransform.childCount; i++)
            {
                _buttonTransforms[i] = _buttonLineTransform.GetChild(i);
            }//--for//
        }

        private void Update()
        {
            // Each frame's step is 1.5 times the unscaled frame time, capped at 0.035 so a long
            // frame cannot jump ahead; at 60 fps the step is 0.025.
            float lerpStep = Mathf.Clamp(1.5f * Time.unscaledDeltaTime, 0.0f, 0.035f);

            if (_delay > 0)
            {
                // The delay falls by twice the step, so from 1.0 it takes 20 frames at 60 fps,
                // about a third of a second.
                _delay = Mathf.Clamp01(_delay - 2.0f * lerpStep);

                if (_delay == 0)
                {
                    _buttonLineTransform.gameObject.SetActive(false);
                }

                for (int i = 0; i < _buttonTransforms.Length; i++)
                {
                    Transform t = _buttonTransforms[i];
                    // The button line shrinks along with the delay, so buttons shown by pause
                    // vanish as the countdown begins.
                    t.localScale = Vector3.one * _delay;
                }//--for--//
            }
            else
            {
                if (_currentLightIndex != -1)
                {
                    // The sound plays once, when each light starts growing; the first light plays
                    // TrafficLight_1.
                    if (_alphaLerp == 0)
                    {
                        SoundPlayer.instance.play("TrafficLight_" + (_currentLightIndex + 1), 0.15f);
                    }//--if//

                    _alphaLerp = Mathf.Clamp01(_alphaLerp + lerpStep);
                    Transform t = _lightTransforms[_currentLightIndex];

                    Vector3 scale = t.localScale;
                    // Ease-out cubic: 0.5 gives 0.875, and the clamped value 1 gives exactly 1,
                    // which the check below depends on.
                    scale.x = scale.y = scale.z = Mathf.Pow(_alphaLerp - 1.0f, 3.0f) + 1.0f;
                    t.localScale = scale;
                
                    if (scale.x == 1.0f)
                    {
                        _currentLightIndex++;
                        _alphaLerp = 0;
                
                        if (_currentLightIndex >= _lightTransforms.Length)
                        {
                            // The index is reset before the event is raised, so a handler can call
                            // activate to start a new sequence.
                            _currentLightIndex = -1;
                            if (onCompleteEvent != null)
                            {
                                onCompleteEvent();
                            }//--if//
                        }
                    }
                }//--if//
            }//--if//
        }
    }
}
