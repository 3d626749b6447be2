/*
 * Runs the title animation when the menu starts. Awake finds the TitlePanel child and hides it,
 * and Start then opens it with a two-second delay.
 */
using UnityEngine;
using static GameSaver;

namespace doodleRace
{
    public class LanderMenu : MonoBehaviour
    {
        private TitlePanel _titlePanel;

        public LanderMenu()
        {
        }

        public TitlePanel titlePanel
        {
            get
            {
                return _titlePanel;
            }
        }

        public void Awake()
        {
            _titlePanel = transform.Find("TitlePanel").GetComponent<TitlePanel>();
            _titlePanel.gameObject.SetActive(false);
        }

        public void Start()
        {
            // Skipped if something already opened the panel after Awake hid it.
            if (!titlePanel.isOpened)
            {
                titlePanel.open(2.0f);
            }
        }
    }
}
