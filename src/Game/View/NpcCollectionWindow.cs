/*
 * Builds a scrolling list of collectible NPCs, with one cell per entry in the NPC config, each
 * showing how far that NPC's story chapter is unlocked. Every time the window is enabled, the old
 * cells are destroyed and rebuilt from the inactive NpcCell template. Each cell gets
 * SpawnNpcDetail as its callback, which opens NpcDetailWindow with that NPC and its progress
 * value.
 */
using System;
using Common;
using FindingLoveGame;
using Hall;
using QFramework;
using Story;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
	public class NpcCollectionWindow : BaseWindow
	{
		private Transform _npcCell;
		public NpcCollectionWindow()
		{
			selfType = WindowType.NpcCollectionWindow;
			scenesType = ScenesType.Lobby;
			resident = false;
			resName = "NpcCollectionWindow";
			animType = AnimType.CutScreen;
			openAudio = OpenAudio.Open;
			closeAudio = CloseAudio.Open;
		}

		protected override void Awake()
		{
			base.Awake();
			// The template sits inside the content it fills and must stay inactive, because
			// OnEnable tells generated cells apart from it by their active flag.
			_npcCell = transform.Find("SafeArea/Scroll View/Viewport/Content/NpcCell");
		}
		protected override void RegisterUIEvent()
		{
			base.RegisterUIEvent();
			for (var i = 0; i < buttonList.Length; i++)
			{
				var buttonName = buttonList[i].name;
				if(buttonName == "BackBtn") buttonList[i].onClick.AddListener(() => { this.SendCommand(new UpdateBookRedPointCommand(1)); Close(); });
			}
		}

		protected override void OnAddListener()
		{
			base.OnAddListener();
		}

		protected override void OnRemoveListener()
		{
			base.OnRemoveListener();
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// Destroy is deferred to the end of the frame, so childCount stays fixed and this
			// index loop visits every child while keeping the inactive template.
			for (var i = 0; i < _npcCell.parent.childCount; i++)
			{
				var child = _npcCell.parent.GetChild(i).gameObject;
				if(child.activeSelf)
					Destroy(child);
			}
			//获取NPC列表
			var npcConfigDict = MonoSingleton<LoadingGameConf>.Instance.GetNpcConfigDict();
			foreach (var npcs in npcConfigDict)
			{
				var sum = MonoSingleton<LoadingChapterConf>.Instance.GroupConfigDictById[npcs.Value.FbId].Count;
				var btnSelectIndex = this.GetModel<IStoryModel>().GetOneChapterDict(npcs.Value.FbId.ToString()).Index;//当前解锁章节
				// Progress is the unlocked chapter index over the chapter's group count, rounded
				// by the "F" format: index 3 of 7 gives 0.428571, text "0.43", value 0.43.
				var progress = (float) btnSelectIndex / sum;
				var roundedProgress = (float) Convert.ToDouble(progress.ToString("F"));
				
				var item = Instantiate(_npcCell, _npcCell.parent, false);
				item.gameObject.SetActive(true); // item 是Viewport/Content/_npcCell 实例化出来的
				item.name = npcs.Value.Id.ToString();
				item.GetComponent<Ctrl.Cell.NpcCell>().InitData(npcs.Value, roundedProgress); // item 实例化后赋值
				item.GetComponent<Ctrl.Cell.NpcCell>().SpawnNpcDetail = SpawnNpcDetail;
			}
		}

		// 点击收集小人，打开详细窗口
		void SpawnNpcDetail(NpcConfig info, float progressValue)
		{
			((NpcDetailWindow)MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.NpcDetailWindow))
				.InitData(info, progressValue);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
		}

		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);
		}
	}
}
