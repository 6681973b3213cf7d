/*
 * Builds a scrolling list of small-furniture cards each time the window is enabled. It takes the
 * keys of all current buffs and looks up the config entries for each buff id. For every entry
 * whose guide id matches a normal-furniture suite with non-zero status, it clones a template cell.
 * Each card gets a red-point flag from the story model's red set under key "3" and a callback that
 * opens the detail window with that entry. The back button sends a red-point update with the same
 * key 3 before closing.
 */
using Game.Ctrl.Cell;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Common;
using FindingLoveGame;
using Hall;
using QFramework;

namespace Game.View
{
    public class SmallFurnitureCollectionWindow : BaseWindow
    {
        /// <summary>
        /// Template transform found in Awake and cloned once per matched config entry; clones are
        /// parented to the content transform below.
        /// </summary>
        private Transform _smallFurnitureCell;
        private Transform _smallFurnitureContent;

        public SmallFurnitureCollectionWindow()
        {
            selfType = WindowType.SmallFurnitureCollectionWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "SmallFurnitureCollectionWindow";
            animType = AnimType.Scale;
        }

        protected override void Awake()
        {
            base.Awake();

            // Both paths are relative to the window root and must match the prefab hierarchy,
            // because OnEnable clones the template into this content transform.
            _smallFurnitureContent = transform.Find("Panel/Scroll View/Viewport/Content");
            _smallFurnitureCell = transform.Find("Panel/Scroll View/Viewport/Content/SmallFurnitureCell");
        }

        protected override void RegisterUIEvent()
        {
            base.RegisterUIEvent();

            // 添加按钮
            for (int i = 0; i < buttonList.Length; i++)
            {
                switch (buttonList[i].name)
                {
                    case "BackBtn":
                        buttonList[i].onClick.AddListener(() =>
                        {
                            // Uses key 3, the same red-point key OnEnable reads from RedDict, so
                            // red flags for this list are updated before the window closes.
                            this.SendCommand(new UpdateBookRedPointCommand(3));
                            Close();
                        }); 
                        break;
                }
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Buff ids come back as string keys and are parsed with int.Parse below, so each key
            // must be integer text.
            var buffIdList = this.GetModel<IBuffModel>().GetAllBuff().Keys.ToList();
            // With no buffs, no cells are created at all.
            if (buffIdList.Count == 0) return;
            var smallFurnitureDictByBuffId = MonoSingleton<LoadingGameConf>.Instance.SmallFurnitureDictByBuffId;
            var smallFurnitureList = this.GetSystem<INormalFurnitureSystem>().GetNorSuiteDict().Values.ToList();
            var model = this.GetModel<IStoryModel>();
            var array = model.GetOneRedListData(3);
            //红点
            model.RedDict.TryGetValue(3.ToString(), out var dictRed);

            for (int i = 0; i < buffIdList.Count; i++)
            {
                if (smallFurnitureDictByBuffId.ContainsKey(int.Parse(buffIdList[i])))
                {
                    var smallFurnitureInfo = smallFurnitureDictByBuffId[int.Parse(buffIdList[i])];
                    for (var j = 0; j < smallFurnitureInfo.Count; j++)
                    {
                        var tmpInfo = smallFurnitureInfo[j];
                        for(var k = 0;k < smallFurnitureList.Count;k++)
                        {
                            var tmpFurnitureData = smallFurnitureList[k];
                            // Skips suites with Status 0 or whose Id differs from this entry's
                            // GuideId; for example, an entry with GuideId 5 only yields a card
                            // when the suite with Id 5 has non-zero status.
                            if (tmpFurnitureData.Status == 0 || tmpInfo.GuideId != tmpFurnitureData.Id) continue;
                            var redPoint = dictRed != null && dictRed.Contains(tmpInfo.Id);
                            var cell = Instantiate(_smallFurnitureCell, _smallFurnitureContent);
                            cell.gameObject.SetActive(true);
                            cell.GetComponent<SmallFurnitureCell>().InitData(tmpInfo, redPoint);
                            cell.GetComponent<SmallFurnitureCell>().SpawnSmallFurnitureDetail = SpawnSmallFurnitureDetail;
                            // Stops at the first matching suite, so each config entry produces at
                            // most one card.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the detail window, casts the returned window to its concrete type and fills it
        /// with the clicked entry.
        /// </summary>
        private void SpawnSmallFurnitureDetail(SmallFurniture info)
        {
            ((SmallFurnitureDetailWindow) MonoSingleton<WindowManager>.Instance.OpenWindow(
                    WindowType.SmallFurnitureDetailWindow))
                .InitData(info);
        }
    }
}
