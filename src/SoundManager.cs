/*
 * Owns the background-music and sound-effect sources and keeps their volumes in step with the game
 * model's switches. It also mirrors the daily hang count so that a red point on HangBtn shows
 * while uses remain. PlaySoundEvent maps a SoundType to a clip under Resources/Audio and plays it
 * while effects are switched on. Every registration is removed when the GameObject is destroyed.
 */
using UnityEngine;
using QFramework;
using FindingLoveGame;

public class SoundManager : AbstractFindLoveGameController
{

    AudioSource _audSFX;
    AudioSource _audBGM;
    AudioClip _bgm;

    private Transform _hangBtn;
    private int _limit;


    IGameModel mGameModel;
    IPlayerBaseModel mPlayerBaseModel;


    void Awake()
    {
        mGameModel = this.GetModel<IGameModel>();
        mPlayerBaseModel = this.GetModel<IPlayerBaseModel>();

        // Requires a scene object named "HangBtn".
        this._hangBtn = GameObject.Find("HangBtn").transform;
        _bgm = Resources.Load<AudioClip>("Audio/music_bg");
    }

    private void OnEnable()
    {
        //每次打开进行一次 挂机倒计时的判断及限制重置
        if (TheGameUtils.JumpDay(this.GetSystem<IPlayerBaseSystem>()))
        {
            mPlayerBaseModel.HangNumber.Value = 100;
            Debug.Log("跨天刷新次数100次");
        }
        _limit = mPlayerBaseModel.HangNumber.Value;

        // Both AudioSources are added in OnEnable, and the looping music starts playing here.
        _audSFX = gameObject.AddComponent<AudioSource>();
        _audBGM = gameObject.AddComponent<AudioSource>();

        _audBGM.clip = _bgm;
        _audBGM.loop = true;
        _audBGM.Play();

        this.RegisterEvent<PlayBGMusicEvent>(e =>
        {
            // Volume is read back from MusicSwitch each time this event fires.
            _audBGM.volume = this.GetModel<IGameModel>().MusicSwitch.Value;
        }).UnRegisterWhenGameObjectDestroyed(gameObject);

        this.GetModel<IGameModel>().MusicSwitch.Register(value =>
        {
            _audBGM.volume = value;
        }).UnRegisterWhenGameObjectDestroyed(gameObject);

        this.GetModel<IGameModel>().SFXSwitch.Register(value =>
        {
            _audSFX.volume = value;
        }).UnRegisterWhenGameObjectDestroyed(gameObject);

        this.RegisterEvent<PlaySoundEvent>(PlaySound).UnRegisterWhenGameObjectDestroyed(gameObject);


        this.GetModel<IPlayerBaseModel>().HangNumber.Register(value =>
        {
            _limit = value;
        }).UnRegisterWhenGameObjectDestroyed(gameObject);
    }

    private void Update()
    {
        // Checked every frame: any remaining count shows the red point, and zero or less hides it.
        if (_limit > 0)
        {
            MonoSingleton<RedPointSc>.Instance.ShowRedPoint(_hangBtn, new Vector3());
        }
        else
        {
            MonoSingleton<RedPointSc>.Instance.HideRedPoint(_hangBtn);
        }
    }

    string getSoundUrl(SoundType soundType)
    {
        // A SoundType not listed leaves the name empty, so the clip is loaded from "Audio/" alone.
        var url = "";
        switch (soundType)
        {
            case SoundType.ClickSound:
                url = "button";
                break;
            case SoundType.OpenAndCloseSound:
                url = "openClose";
                break;
            case SoundType.WinSound:
                url = "win";
                break;
            case SoundType.FailSound:
                url = "fail";
                break;
            case SoundType.GetAwardSound:
                url = "getAward";
                break;
        }
        return url;
    }

    void Start()
    {
    }

    public void PlaySound(PlaySoundEvent obj)
    {
        SoundType soundType = obj.Type;

        AudioClip audio = Resources.Load<AudioClip>("Audio/" + getSoundUrl(soundType));
        // Effects play only when SFXSwitch equals exactly 1.
        if (this.mGameModel.SFXSwitch.Value == 1)
            _audSFX.PlayOneShot(audio, 1);
    }


}
