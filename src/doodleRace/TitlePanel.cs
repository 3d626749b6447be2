/*
 * Slides two title lines into their placed positions along an ease-in-out curve: the first starts
 * 1350 units to the left and the second 1350 units to the right. close slides them back out. open
 * activates the panel and can wait for a delay first. Once a close brings the slide back to its
 * start, the panel deactivates itself, and isOpened reports that.
 */
using UnityEngine;

using litebox;

namespace doodleRace
{
    public class TitlePanel : MonoBehaviour
    {
        private Transform firstLineTransform;
        private Transform secondLineTransform;

        private Vector3 _fromFirstLinePosition;
        private Vector3 _destFirstLinePosition;

        private Vector3 _fromSecondLinePosition;
        private Vector3 _destSecondLinePosition;

        private float _lerpPosition;
        private float _lerpDirection = 1.0f;
        private float _lerpMovementDirection;
        private float _lerpMovementIncrement;
        private float _lerpMovement;

        protected float _delay;

        public TitlePanel()
        {
        }

        public bool isOpened
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        public void open(float delay = 0.0f)
        {
            _lerpMovementDirection = -1024 / 2.0f;
            _lerpMovementIncrement = 2.5f;
            _delay = delay;

            gameObject.SetActive(true);
            _lerpPosition = 0.0f;
            // A rate of 4 per second finishes the slide in about a quarter of a second; close uses
            // -4 to run it backwards from wherever it is.
            _lerpDirection = 4.0f;
        }

        public void close()
        {
            _lerpMovementDirection = 1024 / 2.0f;
            _lerpMovementIncrement = -2.5f;
            _delay = 0.0f;

            _lerpDirection = -4.0f;
        }

        private void updateTitlePosition()
        {
            firstLineTransform.localPosition = Vector3.Lerp(_fromFirstLinePosition, _destFirstLinePosition, LerpEase.easeInOut(_lerpPosition));
            secondLineTransform.localPosition = Vector3.Lerp(_fromSecondLinePosition, _destSecondLinePosition, LerpEase.easeInOut(_lerpPosition));
        }

        //--start, update--//
        public void Awake()
        {
            firstLineTransform = transform.Find("Line_1");
            secondLineTransform = transform.Find("Line_2");
        }

        public void Start()
        {
            // The positions set in the scene are the end points of the slide.
            _destFirstLinePosition = firstLineTransform.localPosition;
            _destSecondLinePosition = secondLineTransform.localPosition;

            _fromFirstLinePosition = _destFirstLinePosition - new Vector3(1350.0F, 0, 0);
            _fromSecondLinePosition = _destSecondLinePosition + new Vector3(1350.0F, 0, 0);

            // Short side divided by long side; 1080 by 2400 gives 0.45, which is below one half,
            // so the title is drawn at 75% scale.
            float aspectRatio = 1.0F * Mathf.Min(Screen.width, Screen.height) / Mathf.Max(Screen.width, Screen.height);

            Console.trace("aspectRatio = " + aspectRatio);

            if (aspectRatio < 1.0F / 2.0F)
            {
                transform.localScale *= 0.75F;
            }//--if--//

            updateTitlePosition();
        }

        public void Update()
        {
            if (_delay > 0)
            {
                // The delay counts down in scaled time before any movement starts.
                _delay -= Time.deltaTime;
            }
            else
            {
                _lerpPosition = Mathf.Clamp01(_lerpPosition + _lerpDirection * Time.smoothDeltaTime);
                updateTitlePosition();

                // Returning to 0 means the lines have slid out again after a close.
                if (_lerpPosition == 0)
                {
                    gameObject.SetActive(false);
                }//--if--//
            }
        }
    }
}
