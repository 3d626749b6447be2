/*
 * A tutorial trigger for the booster action that runs once, when the player's car enters it. On
 * entry it shows the tutorial toast, enables and highlights the action button, subscribes
 * onTutorialAction and reports the tutorial as started, then switches its own GameObject off.
 * Pressing the action later runs onTutorialAction, which unsubscribes first, stops the highlight,
 * hides the toast and reports completion. The handler is a delegate held by the controls, so it
 * still runs after this object is deactivated.
 */
using UnityEngine;

namespace doodleRace {

    public class BoosterActionTutorial : MonoBehaviour {

        [SerializeField]
        private ControlController _inputController;

        private void onTutorialAction() {
            _inputController.controls.onAction -= onTutorialAction;

            var actionTrigger = _inputController.controls._action.GetComponentInChildren<ElementAccentuator>();
            actionTrigger.stop();

            var tutorialToast = (Level.instance as GrandPrix).gameMenu.tutorialToast;
            tutorialToast.hide();

            AnalyticsDecorator.instance.proceedTutorial(SettingData.TutorialSlide.BoosterPractise, true);
        }

        private void OnTriggerEnter(Collider collider) {
            Console.trace("BoosterActionTutorial::OnTriggerEnter(): " + collider.name);

            if (collider.CompareTag("Car")) {
                AI ai = collider.gameObject.GetComponent<AI>();
                // Only the player's car starts the tutorial; AI cars pass through without effect.
                if (ai != null && ai.isPlayer == true) {
                    var actionType = SettingData.TutorialSlide.BoosterPractise;

                    var tutorialToast = (Level.instance as GrandPrix).gameMenu.tutorialToast;
                    tutorialToast.show("tutorial_" + actionType, 0f, true, false);

                    _inputController.controls.onAction += onTutorialAction;
                    _inputController.controls._action.gameObject.SetActive(true);

                    var actionTrigger = _inputController.controls._action.GetComponentInChildren<ElementAccentuator>();
                    actionTrigger.play();

                    AnalyticsDecorator.instance.proceedTutorial(actionType, false);

                    gameObject.SetActive(false);
                }
            }
        }

    }

}
