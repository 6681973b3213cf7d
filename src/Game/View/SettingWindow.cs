/*
 * Lets the player switch sound effects and music on or off, and opens the exchange window or the
 * privacy and user agreement pages. Each switch has two indicator objects: the plain one is shown
 * for value 1 and the one ending in 1 is shown for 0. OnEnable copies both switch values from the
 * game model into local fields and sets the indicators to match. The toggles then flip the model,
 * the local copy and the indicators together, so later taps never need to re-read the model.
 */
using FindingLoveGame;
using QFramework;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
	public class SettingWindow : BaseWindow
	{
		private Transform _musicKey;
		private Transform _musicKey1;
		private Transform _soundKey;
		private Transform _soundKey1;

		private int _musicValue;
		private int _soundValue;

		private IGameModel mGameModel;
		protected override void Awake()
		{
			base.Awake();
			mGameModel = this.GetModel<IGameModel>();
			_musicKey = transform.Find("Panel/Box/Music/MusicBtn/MusicOnOff");
			_musicKey1 = transform.Find("Panel/Box/Music/MusicBtn/MusicOnOff1");
			_soundKey = transform.Find("Panel/Box/Sound/SoundBtn/SoundOnOff");
			_soundKey1 = transform.Find("Panel/Box/Sound/SoundBtn/SoundOnOff1");
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			_soundValue = mGameModel.SFXSwitch.Value;
			_musicValue = mGameModel.MusicSwitch.Value;
			
			// Only 0 and 1 change the indicators; any other stored value leaves them as they were.
			if (_soundValue == 0)
			{
				_soundKey.gameObject.SetActive(false);
				_soundKey1.gameObject.SetActive(true);
			}
			else if (_soundValue == 1)
			{
				_soundKey.gameObject.SetActive(true);
				_soundKey1.gameObject.SetActive(false);
			}
			if (_musicValue == 0)
			{
				_musicKey.gameObject.SetActive(false);
				_musicKey1.gameObject.SetActive(true);
			}
			else if (_musicValue == 1)
			{
				_musicKey.gameObject.SetActive(true);
				_musicKey1.gameObject.SetActive(false);
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();
		}

		public SettingWindow()
		{
			selfType = WindowType.SettingWindow;
			scenesType = ScenesType.Lobby;
			resident = false;
			resName = "SettingWindow";
			animType = AnimType.Scale;
		}
		
		protected override void RegisterUIEvent()
		{
			base.RegisterUIEvent();
			foreach (var variable in buttonList)
			{
				switch (variable.name)
				{
					case "BackBtn":
						variable.onClick.AddListener(() =>
						{
							Close();
						});
						break;
					case "CDKBtn":
						variable.onClick.AddListener(() =>
						{
							MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.ExchangeWindow);
						});
						break;
					// The container button and both indicator objects route to the same toggle, so
					// a tap on the switch flips it whichever indicator is showing.
					case "SoundBtn":
						variable.onClick.AddListener(() =>
						{
							SoundOnOff();
						});
						break;
					case "SoundOnOff":
						variable.onClick.AddListener(() =>
						{
							SoundOnOff();
						});
						break;
					case "SoundOnOff1":
						variable.onClick.AddListener(() =>
						{
							SoundOnOff();
						});
						break;
					case "MusicBtn":
						variable.onClick.AddListener(() =>
						{
							MusicOnOff();
						});
						break;
					case "MusicOnOff":
						variable.onClick.AddListener(() =>
						{
							MusicOnOff();
						});
						break;
					case "MusicOnOff1":
						variable.onClick.AddListener(() =>
						{
							MusicOnOff();
						});
						break;
					case "PrivacyBtn":
						variable.onClick.AddListener(() =>
						{
							// 跳转 隐私条款
							Debug.Log("跳转隐私条款网站");
							// The address comes from a TheGameUtils constant and opens outside the
							// game through Application.OpenURL.
							Application.OpenURL(TheGameUtils.GAME_PRIVACY_URL);
						});
						break;
					
					case "UserBtn":
						variable.onClick.AddListener(() =>
						{
							// 跳转 用户协议
							Debug.Log("跳转用户协议网站");
							Application.OpenURL(TheGameUtils.USER_AGREEMENT_URL);
						});
						break;
				}
			}
		}

		void SoundOnOff()
		{
			// Any value other than 1 counts as off and is switched to 1; the local copy is updated
			// alongside the model so the next tap reads the new state.
			if (_soundValue == 1)
			{
				mGameModel.SFXSwitch.Value = 0;
				_soundValue = 0;
				_soundKey.gameObject.SetActive(false);
				_soundKey1.gameObject.SetActive(true);
			}
			else
			{
				mGameModel.SFXSwitch.Value = 1;
				_soundValue = 1;
				_soundKey.gameObject.SetActive(true);
				_soundKey1.gameObject.SetActive(false);
			}
		}

		void MusicOnOff()
		{
			// Works like SoundOnOff, but on MusicSwitch and the music indicators.
			if (_musicValue == 1)
			{
				mGameModel.MusicSwitch.Value = 0;
				_musicValue = 0;
				_musicKey.gameObject.SetActive(false);
				_musicKey1.gameObject.SetActive(true);
			}
			else
			{
				mGameModel.MusicSwitch.Value = 1;
				_musicValue = 1;
				_musicKey.gameObject.SetActive(true);
				_musicKey1.gameObject.SetActive(false);
			}
		}
	}
}
