/*
 * At Start, shows whichever platform icon child matches the running platform; on any other
 * platform both icons stay hidden.
 */
using UnityEngine;

namespace doodleRace
{
    public class ShareButton : MonoBehaviour
    {
        public void Start()
        {
            Transform androidIcon = transform.Find("AndroidIcon");
            Transform iosIcon = transform.Find("IOSIcon");

            androidIcon.gameObject.SetActive(Application.platform == RuntimePlatform.Android);
            iosIcon.gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
        }
    }
}
