/*
 * A result row that springs open vertically and fades its Active highlight, like
 * ResultButtonAnimator. It also counts its value text toward a total set through coins. The label,
 * description and colour setters write straight to the texts cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using branoren;

namespace doodleRace
{
	public class ResultItemRenderer : MonoBehaviour
	{
		private Transform _contentTransform;
		private Transform _activeTransform;
		private Image _activeImage;
		
		private Text _nameText;
		private Text _descText;
		private Text _valueText;
		private float _coinsThreshold;
		private float _coins;
		
		private float _py;
		/// <summary>
		/// A value of -1 means no count is running; the coins setter restarts the count at 0.
		/// </summary>
		private float _coinsLerp = -1f;
		private float _elasticity = 0.65f;
		private float _strength = 0.1f;
		private float _desireScale = 1f;
		
		public ResultItemRenderer()
		{}
		
		public string label
		{
			set {_nameText.text = value;}
		}
		
		public string description
		{
			set {_descText.text = value;}
		}
		
		public int coins
		{
			set
			{
				// Counting resumes from the currently shown _coins, so a second assignment counts
				// on from the last value, not from zero.
				_coinsThreshold = value;
				_coinsLerp = 0f;
				
				SoundPlayer.instance.play("CurrencyAdd");
			}
		}
		
		public Color textColor
		{
			set
			{
				_nameText.color = value;
				_descText.color = value;
				_valueText.color = value;
			}
		}

		public void Awake()
		{
			_contentTransform = transform.Find("Content");
			_activeTransform = transform.Find("Active");
			_activeImage = _activeTransform.GetComponent<Image>();
			
			// The text references are cached only when Content has no child named Text. Otherwise
			// they stay null, and the text setters and the coin count cannot be used.
			if (_contentTransform.Find("Text") == null)
			{
				_nameText = _contentTransform.Find("NameText").GetComponent<Text>();
				_descText = _contentTransform.Find("DescText").GetComponent<Text>();
				_valueText = _contentTransform.Find("ValueText").GetComponent<Text>();
			}
		}
		
		public void Start()
		{
			_contentTransform.localScale = new Vector3(1f, 0f, 1f);
			_activeTransform.localScale = new Vector3(1f, 0f, 1f);
			_activeImage.color = Color.white;
			
			SoundPlayer.instance.play("ItemShow");
		}

		public void Update()
		{
			//// Animate coins.
			if (_coinsLerp != -1f)
			{
				_coinsLerp = Mathf.Clamp01(_coinsLerp + 0.25f*Time.deltaTime);
				// Both the start point and the factor move each frame, so the count starts slowly
				// and then closes in. The factor reaches 1 after 4 s, which lands on the exact
				// total.
				_coins = Mathf.Lerp(_coins, _coinsThreshold, _coinsLerp);
				_valueText.text = NumberFormatter.format(Mathf.RoundToInt(_coins));
				
				// Exact equality holds because Clamp01 returns exactly 1.
				if (_coinsLerp == 1f) _coinsLerp = -1f;
			}
			
			//// Animate transform.
			Vector3 deltaScale = _contentTransform.localScale;
			var deltaPosition = (_desireScale - deltaScale.y); 
			_py = (_py * _elasticity) + (deltaPosition * _strength);
			deltaScale.y += _py;
			_contentTransform.localScale = deltaScale;
			// The highlight shares the content's scale, so both open together.
			_activeTransform.localScale = deltaScale;
			
			//// Animate color.
			Color deltaColor = _activeImage.color;
			deltaColor.a = Mathf.Clamp01(deltaColor.a - 2f*Time.deltaTime);
			_activeImage.color = deltaColor;
		}
	}
}
