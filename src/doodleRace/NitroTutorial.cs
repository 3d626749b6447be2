/*
 * A one-shot nitro tutorial trigger: any collider tagged Car shows the nitro toast, reports the
 * tutorial as both shown and completed, and deactivates the trigger.
 */
using UnityEngine;

namespace doodleRace {

    public class NitroTutorial : MonoBehaviour {

        private void OnTriggerEnter(Collider collider) {
            Console.trace("NitroTutorial::OnTriggerEnter(): " + collider.name);

            if (collider.CompareTag("Car")) {
                var actionType = SettingData.TutorialSlide.NitroPractise;

                var tutorialToast = (Level.instance as GrandPrix).gameMenu.tutorialToast;
                tutorialToast.show("tutorial_" + actionType, 0f, true, true);

                AnalyticsDecorator.instance.proceedTutorial(actionType, true);

                gameObject.SetActive(false);
            }
        }

    }

}
