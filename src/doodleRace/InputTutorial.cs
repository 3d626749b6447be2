/*
 * A one-shot input tutorial trigger whose toast text depends on the player's control setting. On
 * entry it subscribes onTutorialHide to the toast, shows it, reports the tutorial as started and
 * deactivates itself. When the toast is hidden, onTutorialHide unsubscribes and turns off every
 * control highlighter under the controls root, then reports completion.
 */
using UnityEngine;

namespace doodleRace {

    public class InputTutorial : MonoBehaviour {

        [SerializeField]
        private ControlController _inputController;

        private void onTutorialHide() {
            var tutorialToast = (Level.instance as GrandPrix).gameMenu.tutorialToast;
            tutorialToast.onHide -= onTutorialHide;

            var triggers = _inputController.controls.RootTransform.GetComponentsInChildren<ElementAccentuator>();
            foreach (var trigger in triggers) {
                trigger.enabled = false;
                trigger.forceStop();
            }

            AnalyticsDecorator.instance.proceedTutorial(SettingData.TutorialSlide.InputPractise, true);
        }

        private void OnTriggerEnter(Collider collider) {
            // This runs for every collider before the tag check, so any object entering shows the
            // controls.
            _inputController.ShowControls(true);
            Console.trace("InputTutorial::OnTriggerEnter(): " + collider.name);

            if (collider.CompareTag("Car")) {
                var actionType = SettingData.TutorialSlide.InputPractise;
                var inputType = SettingManager.data.control;

                var tutorialToast = (Level.instance as GrandPrix).gameMenu.tutorialToast;
                tutorialToast.onHide += onTutorialHide;
                // The key combines the slide and the control setting, so each input scheme gets
                // its own text.
                tutorialToast.show("tutorial_" + actionType + "_" + inputType, 0f, true, true);

                AnalyticsDecorator.instance.proceedTutorial(actionType, false);

                gameObject.SetActive(false);
            }
        }

    }

}
