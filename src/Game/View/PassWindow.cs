/*
 * Runs the level-cleared screen. SetData lights the earned stars, moves story progress forward,
 * and grants and lists the level's rewards. The buttons lead to the next level, back home, or a
 * rewarded video that pays five times the base coin reward. SetData must run before FiveReward,
 * which reads the stored chapter data. OnEnable starts an endless spin on the reward effect and
 * reports the win to the guide and ad systems; OnDisable kills that spin and recycles the window's
 * own resource loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using FindingLoveGame;
using QFramework;
using Story;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
	public class PassWindow : BaseWindow
	{
		private Image _titleImage;
		private Transform _cells;
		private Transform _effect;

		private Button _nextGateBtn;
		private Button _fiveRewardBtn;

		private Transform _starNode;
		/// <summary>
		/// Kept so OnDisable can kill the endlessly looping rotation, which has no other end.
		/// </summary>
		private TweenerCore<Quaternion, Vector3, QuaternionOptions> tw;
		public Action NextLevelEvent;

		private ChatExtendData _data;
		private int _fullAdNumber;
		
		QFramework.ResLoader mResLoader = QFramework.ResLoader.Allocate();
		public PassWindow()
		{
			selfType = WindowType.PassWindow;
			scenesType = ScenesType.Lobby;
			resident = false;
			resName = "PassWindow";
		}
		
		protected override void Awake()
		{
			base.Awake();
			_titleImage = transform.Find("TitleBgImage/TitleImage").GetComponent<Image>();
			_cells = transform.Find("Reward/Cells");
			_nextGateBtn = transform.Find("NextBtn").GetComponent<Button>();
			_fiveRewardBtn = transform.Find("WatchAdBtn").GetComponent<Button>();
			_effect = transform.Find("Reward/Effect");
			_starNode = transform.Find("Reward/Star");
			
			this.SendCommand(new PlaySoundCommand(SoundType.WinSound));
		}
		protected override void OnEnable()
		{
			base.OnEnable();
			// Shown again on every enable because FiveReward hides it after one payout.
			_fiveRewardBtn.gameObject.SetActive(true);
			EffectExec();
			MonoSingleton<GuideSgltSc>.Instance.SendMsg(GuideMsg.PassWinOpen, this.transform);
			this.GetSystem<IADSystem>().EndGame(true);
		}
		void EffectExec()
		{
			var endValue = new Vector3();
			endValue.Set(0, 0, -360);
			// Rotating to -360 on z over 4 seconds with linear easing and infinite restarts gives
			// a constant spin of 90 degrees per second.
			tw = _effect.DOLocalRotate(endValue, 4, RotateMode.FastBeyond360).SetLoops(-1,LoopType.Restart)
				.SetEase(Ease.Linear);
		}
		protected override void RegisterUIEvent()
		{
			base.RegisterUIEvent();
			foreach (var variable in buttonList)
			{
				switch (variable.name)
				{
					case "WatchAdBtn":
						variable.onClick.AddListener(() =>
						{
							this.GetSystem<IADSystem>().ShowRewardVideoAd(FiveReward);
						});
						break;
					case "HomeBtn":
						variable.onClick.AddListener(GoHome);
						break;
					case "NextBtn":
						variable.onClick.AddListener(() => { NextGate(); });
						break;
				}
			}
		}

		public void FiveReward()
		{
			//游戏奖励：当前月薪*5
			var salaryPerSec = MonoSingleton<JobSgltSc>.Instance.CurrJobSalaryPerSec + Math.Floor(this.GetModel<IBuffModel>().GetBuffAddition((int)BuffType.BuffType1001) / 24f / 3600f);
	
			// For example, a salary of 10 per second plus a buff of 172800 adds
			// floor(172800/86400)=2, so 12 × 720 = 8640, rounded up, then × 5 gives 43200 coins.
			var totalReward = Math.Ceiling(salaryPerSec * 720)*5;

			this.GetSystem<IPlayerBaseSystem>().AddMoney((int) totalReward, true);
			
			// After paying, -99 is sent as the flower value for this chapter part, the third star
			// is lit, and the ad button is hidden so the reward is claimed once per opening.
			this.SendCommand(new SetFlowerCommand(_data.Belong.ToString(), _data.Part.ToString(), -99));
			_starNode.Find("3").GetChild(0).gameObject.SetActive(true);
			_fiveRewardBtn.gameObject.SetActive(false);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			tw.Kill(false);
			mResLoader.Recycle2Cache();
		}

		void NextGate()
		{
			// With no strength left, the player is sent to WatchAdWindow and this window stays
			// open.
			if (this.GetSystem<IPlayerBaseSystem>().GetStrength() < 1) {
				MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.WatchAdWindow);
				return;
			}
			
			this.GetSystem<IPlayerBaseSystem>().FullAdNumber(1);
			_fullAdNumber = this.GetModel<IPlayerBaseModel>().FullVideoAdNumber.Value;
			int randomValue = UnityEngine.Random.Range(0, 100);
			int probability;
			if (_fullAdNumber > 3)
			{
				// The chance in percent of an interstitial ad is 0 up to 3 counted ads, then 10 at
				// 4, rising by 5 per ad up to the cap of 30 from 8 on. Since randomValue is 0–99,
				// probability > randomValue hits that many percent of the time.
				probability = (_fullAdNumber-3) * 5 + 5;
			}
			else
			{
				probability = 0;
			}

			if (probability > 30)
			{
				probability = 30;
			}

			if (probability > randomValue)
			{
				this.GetSystem<IADSystem>().ShowFullVideoAd(null);
			}
			
			if (NextLevelEvent != null) NextLevelEvent();
			Close();
		}

		void GoHome()
		{
			this.SendCommand(new BackChapterPageCommand());
			MonoSingleton<WindowManager>.Instance.CloseWindow(WindowType.ChatWindow);
			MonoSingleton<WindowManager>.Instance.CloseWindow(WindowType.ChapterWindow);//主界面关了
			MonoSingleton<WindowManager>.Instance.CloseWindow(WindowType.LevelWindow);//主界面关了
			Close();
		}

		public void SetData(ChatExtendData data, bool isFirstPass, int flowersValue)
		{
			_data = data;
			// 分支颜色赋值
			int flowersNumber = 0;
			// Star count: 3 or 4 gives two stars, 1 gives one, and any other value, including 0
			// and 2, gives three.
			if (flowersValue == 3 || flowersValue == 4)
			{	
				flowersNumber = 2;
			}
			else if (flowersValue == 1)
			{
				flowersNumber = 1;
			}
			else
			{
				flowersNumber = 3;
			}
			// All three stars are cleared first so only the current result's stars stay lit.
			_starNode.Find("1").GetChild(0).gameObject.SetActive(false);
			_starNode.Find("2").GetChild(0).gameObject.SetActive(false);
			_starNode.Find("3").GetChild(0).gameObject.SetActive(false);
			
			for (int i = 0; i < flowersNumber; i++)
			{
				_starNode.Find($"{i+1}").GetChild(0).gameObject.SetActive(true);
			}
			
			// 是最后一关
			if (data.Part == MonoSingleton<LoadingChapterConf>.Instance.GroupConfigDictById[data.Belong].Count)
			{
				_titleImage.sprite = mResLoader.LoadSync<Texture2D>("guanqia", "guanqia_zi1").CreateSprite();//获得通关
				
				// 本第幕解锁
				if (this.GetModel<IStoryModel>().UnlockFbIds != null &&
				    this.GetModel<IStoryModel>().UnlockFbIds.Contains(data.Belong))
				{
					_nextGateBtn.gameObject.SetActive(false);
				}
				else {
					// 解锁下一幕
					int nextBelongId = 0;
					// Takes the first chapter the dictionary enumeration yields with a larger id
					// and Plot_Fb equal to 1; 0 stays as the marker for none found.
					foreach (var config in MonoSingleton<LoadingChapterConf>.Instance.ChapterConfigDictById)
					{
						if (config.Value.Id > data.Belong && config.Value.Plot_Fb == 1)
						{
							nextBelongId = config.Value.Id;
							break;
						}
					}

					if (nextBelongId == 0)
					{
						_nextGateBtn.gameObject.SetActive(false);
					}
					else
					{
						_nextGateBtn.transform.GetChild(0).GetComponent<Text>().text = "下一章节";
						if (MonoSingleton<LoadingChapterConf>.Instance.ChapterConfigDictById[nextBelongId].SceneValue >
						    this.GetSystem<IPlayerBaseSystem>().GetLevel())
						{
							// When the player's level is below the next chapter's SceneValue, the
							// button stays visible but disabled and the stored chapter is not
							// advanced.
							_nextGateBtn.interactable = false;
						}
						else
						{
							this.GetModel<IStoryModel>()
								.SetOneChapterIndex(nextBelongId.ToString(), "1");
							this.GetModel<IStoryModel>().SetChapterIndex(nextBelongId);
						}
					}
				}
			}
			else
			{
				// Records the following part ahead of the next press: part 2 is stored as "3".
				int dataPart = data.Part + 1;
				// 提前记录状态
				this.GetModel<IStoryModel>()
					.SetOneChapterIndex(data.Belong.ToString(), dataPart.ToString());
			}

			List<int> goodsIdList = new List<int>() { data.BasicItemId };

			var salaryPerSec = MonoSingleton<JobSgltSc>.Instance.CurrJobSalaryPerSec + Math.Floor(this.GetModel<IBuffModel>().GetBuffAddition((int)BuffType.BuffType1001) / 24f / 3600f);
	
			// Same base as FiveReward without the × 5, so the ad reward is exactly five times this
			// coin amount.
			var totalReward = Math.Ceiling(salaryPerSec * 720);
			
			var goodsCountList = new List<int>() { Convert.ToInt32(totalReward)} ;
			if (isFirstPass)
			{
				goodsIdList = new List<int>()
				{
					data.BasicItemId, data.ItemId1, data.ItemId2, data.ItemId3, data.ItemId4, data.ItemId5
				};
				goodsCountList = new List<int>()
				{
					Convert.ToInt32(totalReward), data.ItemNum1, data.ItemNum2, data.ItemNum3, data.ItemNum4, data.ItemNum5
				};
			}
			
			int index = 0;

			// i indexes ids and counts together, while index advances only for nonzero ids, so
			// rewards fill cells from the first with no gaps; _cells needs at least as many
			// children as there are nonzero ids.
			for (int i = 0; i < goodsIdList.Count; i++)
			{
				var goodsId = goodsIdList[i];
				if (goodsId != 0)
				{
					Transform cell = _cells.GetChild(index);
					cell.gameObject.SetActive(true);
					Image image = cell.Find("Image").GetComponent<Image>();
					Text tips = cell.Find("CountText").GetComponent<Text>();
					var goodsConfig = MonoSingleton<LoadingChapterConf>.Instance.ItemConfigDictById[goodsId];
					// The icon's source depends on item type: 1, 2 or 3, or 4 with id 10000; any
					// other type keeps the cell's existing sprite.
					if (goodsConfig.Type == 1)
					{
						image.sprite = mResLoader.LoadSync<Texture2D>("xiaowujian", goodsConfig.Icon ?? "").CreateSprite();//获得道具
					}

					// 道具
					if (goodsConfig.Type == 3 || goodsConfig.Type == 2)
					{
						image.sprite = mResLoader.LoadSync<Texture2D>("suipian", goodsConfig.Icon ?? "").CreateSprite();//获得道具
					}
					// 金钱
					if (goodsConfig.Type == 4 && goodsConfig.Id ==10000)
					{
						image.sprite = mResLoader.LoadSync<Texture2D>("common", "common_icon3").CreateSprite();//获得金币
					}

					tips.text = $"+{goodsCountList[i]}";
					// 添加奖励
					AddReward(goodsId, goodsCountList[i], goodsConfig.Type);
					index++;
				}
			}
		}

		// 给奖励
		public void AddReward(int itemId, int count, int rewardType)
		{
			this.SendCommand(new PassAddRewardCommand(rewardType, itemId, count));
		}
	}
}
