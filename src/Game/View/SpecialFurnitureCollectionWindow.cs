/*
 * Lists every special-furniture suite. On each enable, it clones a template cell for each key in
 * the special furniture system's suite dictionary. Each cell receives its key and a callback that
 * opens the detail window for that key. The back button sends a red-point update with key 2, then
 * closes. The listener, disable and update overrides only forward to the base class.
 */
using Game.Ctrl.Cell;
using UnityEngine;
using Common;
using FindingLoveGame;
using QFramework;

namespace Game.View
{
    public class SpecialFurnitureCollectionWindow : BaseWindow
    {
        private Transform _specialFurnitureCell;
        private Transform _specialFurnitureCellContent;

        public SpecialFurnitureCollectionWindow()
        {
            selfType = WindowType.SpecialFurnitureCollectionWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "SpecialFurnitureCollectionWindow";
            animType = AnimType.CutScreen;
            openAudio = OpenAudio.Open;
            closeAudio = CloseAudio.Open;
        }

        protected override void Awake()
        {
            base.Awake();
            // The template lives inside the content transform it is cloned into; both paths must
            // match the prefab's SafeArea hierarchy.
            _specialFurnitureCellContent = transform.Find("SafeArea/Scroll View/Viewport/Content");
            _specialFurnitureCell = transform.Find("SafeArea/Scroll View/Viewport/Content/SpecialFurnitureCell");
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
                            // Red-point key 2 belongs to this list, as opposed to key 3 used by
                            // the small-furniture window.
                            this.SendCommand(new UpdateBookRedPointCommand(2));
                            Close();
                        });
                        break;
                }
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

            var list = this.GetSystem<ISpecialFurnitureSystem>().GetSpeSuiteDict();
            // Only the dictionary keys are used; cells appear in the dictionary's enumeration
            // order.
            foreach (var item in list)
            {
                var cell = Instantiate(_specialFurnitureCell, _specialFurnitureCellContent);
                cell.gameObject.SetActive(true);
                // The cell gets only the key; resolving it to data is left to the cell and to the
                // detail window.
                cell.GetComponent<SpecialFurnitureCell>().InitData(item.Key);
                cell.GetComponent<SpecialFurnitureCell>().SpawnSpecialFurnitureDetail = SpawnSpecialFurnitureDetail;
            }
        }

        /// <summary>
        /// Hands the clicked key to the detail window's InitData, which resolves it to runtime data
        /// and suite config.
        /// </summary>
        private void SpawnSpecialFurnitureDetail(string key)
        {
            ((SpecialFurnitureDetailWindow) MonoSingleton<WindowManager>.Instance.OpenWindow(
                WindowType.SpecialFurnitureDetailWindow)).InitData(key);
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
