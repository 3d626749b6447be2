using System;
using UnityEngine;
using UnityEngine.UI;

using litebox;
using Prime31;
using branoren;

namespace doodleRace
{
    public class TutorialToast : MonoBehaviour
    {
        public Action onShow;
        public Action onHide;

        [SerializeField] private Text _labelText;
        [SerializeField] private Button _closeButton;
        [SerializeField] private SlowMotionController _slowMotion;
        
        private bool _isPaused;

        public bool isVisible
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        /// <summary>
        /// Shows the hint after delayTime seconds. With pause set, it also turns on slow motion
        /// until hide is called; a slow motion already on stays on until then. Any pending show is
        /// cancelled first.
        /// </summary>
        public void show(string label, float delayTime = 0, bool pause = true, bool close = false)
        {
            if (onShow != null)
            {
                onShow();
            }

            // The text is always wrapped in white, whatever colour the label has.
            _labelText.text = "<color=#FFFFFF>" + LocaleManager.getString(label) + "</color>";
            _isPaused = pause || (_isPaused && isVisible);

            if (_closeButton != null)
            {
                _closeButton.gameObject.SetActive(close);
            }//--if--//

            resetState();
            Invoke("showInvoke", delayTime);
        }

        private void showInvoke()
        {
            gameObject.SetActive(true);

            if (_isPaused)
            {
                StartCoroutine(_slowMotion.activate());
            }//--if--//
        }

        private void resetState()
        {
            if (IsInvoking("showInvoke"))
            {
                CancelInvoke("showInvoke");
            }//--if--//

            if (IsInvoking("hideInvoke"))
            {
                CancelInvoke("hideInvoke");
            }//--if--//
        }

        public void hide()
        {
            if (onHide != null)
            {
                onHide();
            }

            resetState();

            // Slow motion is undone only if a show turned it on.
            if (_isPaused)
            {
                _slowMotion.deactivate();
            }//--if--//

            gameObject.SetActive(false);
        }

        private void hideInvoke()
        {
            hide();
        }

        public void closeButtonClick()
        {
            hide();
            SoundPlayer.instance.play("ButtonClick");
        }
    }
}
