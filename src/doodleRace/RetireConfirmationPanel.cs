/*
 * Confirmation panel that offers the charge button when the battery is empty and the retire button
 * otherwise. It sets this on open and checks again about once a second.
 */
using UnityEngine;

namespace doodleRace
{
    public class RetireConfirmationPanel : ConfirmationPanel
    {
        [SerializeField] private Transform _chargeTransform;
        [SerializeField] private Transform _retireTransform;

        private Battery _battery;
        private float _delayTime;

        public override void open()
        {
            base.open();

            // Only one of the two buttons is visible at a time.
            _chargeTransform.gameObject.SetActive(SettingManager.data.charge == 0);
            _retireTransform.gameObject.SetActive(SettingManager.data.charge > 0);
        }

        private void Awake()
        {
            _battery = _chargeTransform.Find("Icon").GetComponent<Battery>();
        }

        private void Update()
        {
            // Unscaled time keeps the check running even when the game's time scale is zero.
            _delayTime += Time.unscaledDeltaTime;

            if (_delayTime > 1.0f) 
            {
                _chargeTransform.gameObject.SetActive(SettingManager.data.charge == 0);
                _retireTransform.gameObject.SetActive(SettingManager.data.charge > 0);
                _delayTime = 0.0f;
            }
        }
    }
}
