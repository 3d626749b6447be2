/*
 * Shows the race score screen and its sharing options. Start stops any running Everyplay
 * recording, hides all buttons, and a second later shows the share, Everyplay and next buttons,
 * leaving the Twitter button hidden. 0.75 s after that, the share preview is filled from the
 * paparazzo screenshot. Next swaps this panel for the earnings panel.
 */
using UnityEngine;
using UnityEngine.UI;

using System.IO;

using Prime31;

namespace doodleRace
{
    public class ResultTable : MonoBehaviour
    {
        private WinnerShareItemRenderer _itemRenderer;

        private Transform _twitterTransform;
        private Transform _shareTransform;
        private Transform _everyplayTransform;
        private Transform _nextTransform;

        #region buttons: next, share, twitter
        public void nextButtonClick()
        {
            gameObject.SetActive(false);
            (Level.instance as GrandPrix).gameMenu.resultProfit.gameObject.SetActive(true);
            SoundPlayer.instance.play("ButtonClick");
        }

        public void everyplayButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");

            // With recording turned off in settings, the race controller shows its alert instead
            // of playing the last recording.
            if (SettingManager.data.everyplayRecordEnabled)
            {
                Everyplay.PlayLastRecording();
                AnalyticsDecorator.instance.shareEveryplay();
            }
            else
            {
                (Level.instance as GrandPrix).showEveryplayAlert();
            }
        }

        public void tweetButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");

            // A single fixed file in persistent storage, truncated and overwritten by each share
            // because of FileMode.Create.
            string imagePath = Application.persistentDataPath + "/ShareScreenShot.png";
            // This texture comes from the preview filled in showSharePreviewInvoker, which runs
            // 0.75 s after the share button appears.
            Texture2D texture = _itemRenderer.texture;
            AnalyticsDecorator.instance.assert(texture != null, "tweetButtonClick", "texture != null");

            byte[] bytes = texture.EncodeToPNG();
            AnalyticsDecorator.instance.assert(bytes != null, "tweetButtonClick", "bytes != null");
            
            FileStream file = File.Open(imagePath, FileMode.Create);
            AnalyticsDecorator.instance.assert(file != null, "tweetButtonClick", "file != null");
            
            BinaryWriter binary = new BinaryWriter(file);
            AnalyticsDecorator.instance.assert(binary != null, "tweetButtonClick", "binary != null");

            binary.Write(bytes);
            // The file is closed before its path is handed to the share intent, so the written
            // image is flushed.
            file.Close();

            Console.trace("shareCaption = " + _itemRenderer.shareCaption);
            Console.trace("shareText = " + _itemRenderer.shareText);
            EtceteraAndroid.shareWithNativeShareIntent(_itemRenderer.shareText, "Blocky Racing", _itemRenderer.shareCaption, imagePath);
            AnalyticsDecorator.instance.shareRace();
        }
        #endregion

        private void showButtonsInvoker()
        {
            // The preview is built 0.75 s after the buttons appear.
            Invoke("showSharePreviewInvoker", 0.75f);

            _twitterTransform.gameObject.SetActive(false);
            _shareTransform.gameObject.SetActive(true);
            _everyplayTransform.gameObject.SetActive(true);
            _nextTransform.gameObject.SetActive(true);
            SoundPlayer.instance.play("ItemShow");
        }

        private void showNextButtonInvoker()
        {
            _nextTransform.gameObject.SetActive(true);
            SoundPlayer.instance.play("ItemShow");
        }

        private void showSharePreviewInvoker()
        {
            PaparazzoController controller = (Level.instance as GrandPrix).gameMenu.paparazzo;
            ScreenshotData shotData = controller.getScreenShotData();
            // Passes the screenshot texture and its data to the share preview; tweetButtonClick
            // later reads that texture back.
            _itemRenderer.setItem(shotData.texture, shotData);
            SoundPlayer.instance.play("CreatePreview");
        }

        public void Awake()
        {
            Transform navigationTransform = transform.Find("Navigation");
            _twitterTransform = navigationTransform.Find("TwitterButton");
            _shareTransform = navigationTransform.Find("ShareButton");
            _everyplayTransform = navigationTransform.Find("EveryplayButton");
            _nextTransform = navigationTransform.Find("NextButton");

            // The preview renderer sits inside the share button's hierarchy.
            _itemRenderer = _shareTransform.Find("Preview/ShareItemRenderer").GetComponent<WinnerShareItemRenderer>();
        }

        public void Start()
        {
            _twitterTransform.gameObject.SetActive(false);
            _shareTransform.gameObject.SetActive(false);
            _everyplayTransform.gameObject.SetActive(false);
            _nextTransform.gameObject.SetActive(false);

            if (Everyplay.IsRecording())
            {
                // The face cam session is ended before the recording itself is stopped.
                if (Everyplay.FaceCamIsSessionRunning())
                {
                    Everyplay.FaceCamStopSession();
                }

                Everyplay.StopRecording();
            }//--if--//

            // The buttons appear after one second, while the score step is reported to analytics
            // at once.
            Invoke("showButtonsInvoker", 1.0f);
            AnalyticsDecorator.instance.proceedResult("Score");
        }
    }
}
