/*
 * Holds the in-race UI. Awake finds the pause panel, the tutorial and notification toasts, and
 * three result widgets under "Panel", leaving only the pause panel active. Start creates a hidden
 * paparazzo from the prefab. It also subscribes to the tutorial toast's show and hide events, so
 * the pause panel is hidden while a tutorial is shown. The properties expose these references to
 * other scripts.
 */
using UnityEngine;

namespace doodleRace
{
	public class GameMenu : MonoBehaviour
	{
		/// <summary>
		/// Assigned in the Inspector. An instance is made in Start, so the paparazzo property is
		/// null until Start has run.
		/// </summary>
		[SerializeField] public PaparazzoController paparazzoPrefab;
		private PaparazzoController _paparazzo;
		private TutorialToast _tutorialToast;
		private NotificationToast _notificationToast;
		private PausePanel _pausePanel;
		private ResultBanner _resultBanner;
		private ResultProfit _resultProfit;
		private ResultTable _resultTable;
		
		public GameMenu()
		{}
		
		public PaparazzoController paparazzo
		{
			get {return _paparazzo;}
		}
		
		public TutorialToast tutorialToast
		{
			get {return _tutorialToast;}
		}
		
		public NotificationToast notificationToast
		{
			get {return _notificationToast;}
		}
		
		public PausePanel pausePanel
		{
			get {return _pausePanel;}
		}
		
		public ResultBanner resultBanner
		{
			get {return _resultBanner;}
		}
		
		public ResultProfit resultProfit
		{
			get {return _resultProfit;}
		}
		
		public ResultTable resultTable
		{
			get {return _resultTable;}
		}

        private void onTutorialToastShow()
        {
            _pausePanel.visible = false;
        }

        private void onTutorialToastHide()
        {
            _pausePanel.visible = true;
        }
		
		private void Awake()
		{
			_pausePanel = transform.Find("Panel/PausePanel").GetComponent<PausePanel>();
			_tutorialToast = transform.Find("Panel/TutorialToast").GetComponent<TutorialToast>();
			_notificationToast = transform.Find("Panel/NotificationToast").GetComponent<NotificationToast>();
			_resultBanner = transform.Find("Panel/ResultBanner").GetComponent<ResultBanner>();
			_resultProfit = transform.Find("Panel/ResultProfit").GetComponent<ResultProfit>();
			_resultTable = transform.Find("Panel/ResultTable").GetComponent<ResultTable>();
			
			// The pause panel stays active because its own Start, which runs the opening
			// traffic-light countdown, only runs on an active object.
			_pausePanel.gameObject.SetActive(true);
			_tutorialToast.gameObject.SetActive(false);
			_notificationToast.gameObject.SetActive(false);
			_resultBanner.gameObject.SetActive(false);
			_resultProfit.gameObject.SetActive(false);
			_resultTable.gameObject.SetActive(false);
		}
		
		private void Start()
		{
			// The instance is hidden at once; other code shows it when it is needed.
			_paparazzo = Object.Instantiate(paparazzoPrefab);
			_paparazzo.gameObject.SetActive(false);

            // These lines rely on Awake having already cached _tutorialToast. OnDestroy removes
            // the same two handlers.
            tutorialToast.onShow += onTutorialToastShow;
            tutorialToast.onHide += onTutorialToastHide;
		}

        private void OnDestroy()
        {
            tutorialToast.onShow -= onTutorialToastShow;
            tutorialToast.onHide -= onTutorialToastHide;
        }
	}
}
