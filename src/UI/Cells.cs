/*
 * List cells for the NPC, small furniture and special furniture collection windows. Each cell's
 * Awake adds one click listener. InitData fills the cell's labels and icon and keeps the item it
 * shows. A click hands that kept item to the Action the owning window assigns, so a cell reused
 * with a new InitData reports its latest item. Each cell allocates its own ResLoader for its icon.
 */
using System;
using Common;
using FindingLoveGame;
using Hall;
using QFramework;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Ctrl.Cell
{
    /// <summary>
    /// One NPC of NpcCollectionWindow: name, icon and chapter progress; a click asks for its detail.
    /// </summary>
    public class NpcCell : MonoBehaviour
    {
        public Action<NpcConfig, float> SpawnNpcDetail;
        private NpcConfig mInfo;
        private float mProgress;
        private ResLoader mResLoader = ResLoader.Allocate();

        private void Awake()
        {
            // The listener reads the fields at click time, not at Awake.
            GetComponent<Button>().onClick.AddListener(() => SpawnNpcDetail?.Invoke(mInfo, mProgress));
        }

        public void InitData(NpcConfig info, float progress)
        {
            mInfo = info;
            mProgress = progress;
            transform.Find("Name").GetComponent<Text>().text = info.Name;
            transform.Find("Icon").GetComponent<Image>().sprite = mResLoader.LoadSync<Texture2D>("npc", info.Icon2).CreateSprite();
            // progress is a fraction: 0.456 gives "46%". Math.Round rounds halves to even, so
            // 0.125 gives "12%".
            transform.Find("Progress").GetComponent<Text>().text = $"{(int)Math.Round(progress * 100)}%";
        }
    }

    /// <summary>
    /// One small furniture of SmallFurnitureCollectionWindow; a click asks for its detail.
    /// </summary>
    public class SmallFurnitureCell : MonoBehaviour
    {
        public Action<SmallFurniture> SpawnSmallFurnitureDetail;
        private SmallFurniture mInfo;
        private ResLoader mResLoader = ResLoader.Allocate();

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => SpawnSmallFurnitureDetail?.Invoke(mInfo));
        }

        public void InitData(SmallFurniture info, bool redPoint)
        {
            mInfo = info;
            transform.Find("Name").GetComponent<Text>().text = info.Name;
            transform.Find("Icon").GetComponent<Image>().sprite = mResLoader.LoadSync<Texture2D>("xiaowujian", info.Icon).CreateSprite();
            // Both branches run, so a reused cell loses a dot it showed before.
            if (redPoint)
            {
                RedPointSc.Instance.ShowRedPoint(transform, Vector3.zero);
            }
            else
            {
                RedPointSc.Instance.HideRedPoint(transform);
            }
        }
    }

    /// <summary>
    /// One special furniture suite of SpecialFurnitureCollectionWindow, by its key in the special
    /// furniture system; a click asks for its detail.
    /// </summary>
    public class SpecialFurnitureCell : MonoBehaviour, IController
    {
        public Action<string> SpawnSpecialFurnitureDetail;
        private string mKey;
        private ResLoader mResLoader = ResLoader.Allocate();

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => SpawnSpecialFurnitureDetail?.Invoke(mKey));
        }

        public void InitData(string key)
        {
            mKey = key;
            // The key finds the system's data, whose Id then selects the suite config; both the
            // key and the Id must exist.
            var data = this.GetSystem<ISpecialFurnitureSystem>().GetSingleSpecialFurnitureData(key);
            var suite = LoadingGameConf.Instance.SpecialSuiteDictById[data.Id];
            transform.Find("Name").GetComponent<Text>().text = suite.Name;
            transform.Find("Icon").GetComponent<Image>().sprite = mResLoader.LoadSync<Texture2D>("jzjj", suite.Icon).CreateSprite();
            // The level is shown as its number followed by "级".
            transform.Find("Level").GetComponent<Text>().text = $"{data.Level}级";
        }

        /// <summary>
        /// Lets the cell reach systems through the game's architecture.
        /// </summary>
        IArchitecture IBelongToArchitecture.GetArchitecture()
        {
            return FindingLoveGame.FindingLoveGame.Interface;
        }
    }
}
