/*
 * Shows one showroom hint based on the saved tutorial flags and clears it when the matching action
 * is done. Start fetches the toast from the showroom menu. It shows the purchase hint before any
 * race is finished and before any purchase, or the upgrade hint once a race is finished and no
 * upgrade has been made. The two completion methods set their flag once, report completion and
 * hide the toast. They use the toast that Start fetched, so they must not be called before Start.
 */
using UnityEngine;

namespace doodleRace {

    public class ShowroomTutorial : MonoBehaviour {

        private TutorialToast _tutorialToast;

        public void vehiclePurchaseComplete() {
            // The settings flag makes repeated purchases after the first do nothing here, and after a
            // finished race only the upgrade hint can be showing.
            if (SettingManager.data.tutorialVehiclePurchase == false && SettingManager.data.tutorialRaceFinish == false) {
                SettingManager.data.tutorialVehiclePurchase = true;
                AnalyticsDecorator.instance.proceedTutorial(SettingData.TutorialSlide.VehiclePurchase, true);
                _tutorialToast.hide();
            }
        }

        /// <summary>
        /// The flag makes every upgrade after the first do nothing here.
        /// </summary>
        public void vehicleUpgradeComplete() {
            if (SettingManager.data.tutorialVehicleUpgrade == false) {
                SettingManager.data.tutorialVehicleUpgrade = true;
                AnalyticsDecorator.instance.proceedTutorial(SettingData.TutorialSlide.VehicleUpgrade, true);                
                _tutorialToast.hide();
            }
        }

        void Start() {
            _tutorialToast = (Level.instance as Showroom).showroomMenu.tutorialToast;
            if (SettingManager.data.tutorialRaceFinish == false && SettingManager.data.tutorialVehiclePurchase == false) {
                var actionType = SettingData.TutorialSlide.VehiclePurchase;
                _tutorialToast.show("tutorial_" + actionType, 1.5f, false, false);

                AnalyticsDecorator.instance.proceedTutorial(actionType, false);
            } else if (SettingManager.data.tutorialRaceFinish == true && SettingManager.data.tutorialVehicleUpgrade == false) {
                var actionType = SettingData.TutorialSlide.VehicleUpgrade;
                _tutorialToast.show("tutorial_" + actionType, 1.5f, false, false);

                AnalyticsDecorator.instance.proceedTutorial(actionType, false);
            }
        }

    }

}
