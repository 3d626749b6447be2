/*
 * A one-shot crash tutorial trigger: any collider tagged Car shows the crash toast, reports the
 * tutorial as both shown and completed, and deactivates the trigger.
 */
using UnityEngine;

namespace doodleRace {

    public class CrashTutorial : MonoBehaviour {

        private void OnTriggerEnter(Collider collider) {
            Console.trace("CrashTutorial::OnTriggerEnter(): " + collider.name);

            if (collider.CompareTag("Car")) {
                var actionType = SettingData.TutorialSlide.CrashPractise;

                var tutorialToast = (Level.instance as GrandPrix).gameMenu.tutorialToast;
                tutorialToast.show("tutorial_" + actionType, 0f, true, true);

                AnalyticsDecorator.instance.proceedTutorial(actionType, true);

                gameObject.SetActive(false);
            }
        }

    }

}
