/*
 * Upgrades one special furniture identified by its key. It looks up the suite config for the
 * furniture's id, spends the upgrade items and switches the furniture to the next id. It then adds
 * the buff and sends the red-point, glow and buff-display commands. A config with a zero cost or a
 * zero next id counts as max level and only shows a banner.
 */
using System;
using Common;
using QFramework;
using UnityEngine;

namespace FindingLoveGame
{
    public class UpSpecialFurnitureCommand : AbstractCommand
    {
        private string _key;

        private Action<String> InitData;

        public UpSpecialFurnitureCommand(string key, Action<string> initData)
        {
            _key = key;
            InitData = initData;
        }
        
        protected override void OnExecute()
        {
            var specialFurnitureSystem = this.GetSystem<ISpecialFurnitureSystem>();
            var furnitureData = specialFurnitureSystem.GetSingleSpecialFurnitureData(_key);
            
            //UpLevelVount配置0，表明场景内该道具不允许升级，反之允许升级
            var config = Hall.LoadingGameConf.Instance.SpecialSuiteDictById[furnitureData.Id];
            if (config.UpLevelVount != 0 && config.NextId != 0)
            {
                //只有材料足够才允许升级
                if (this.GetSystem<IBagSystem>().ReduceGoods(config.UpLevelItem,config.UpLevelVount))
                {
                    // InitData receives the key only after the furniture record has been switched
                    // to the next id.
                    specialFurnitureSystem.UpdateFurniture(_key, config.NextId);
                    InitData(_key);
                    //更新buff值
                    var upgradedConfig = Hall.LoadingGameConf.Instance.SpecialSuiteDictById[furnitureData.Id];
                    // isAdd is true, so the config's BuffValue is added to the stored intensity
                    // rather than replacing it.
                    this.GetModel<IBuffModel>().CreateOrUpdateBuff(upgradedConfig.BuffId,upgradedConfig.BuffValue, true);
                    //调用红点检测
                    this.SendCommand(new NormalFurnitureLevelCommand(_key, config.NextId, true, true));
                    //调用解限定家具发光
                    this.SendCommand(new UnlockSpecialFurnitureCommand(_key));
                    //更新buff值显示
                    this.SendCommand<UpdateFurnitureBuffToDiscountCommand>();
                }
                else
                {
                    // When ReduceGoods returns false, no furniture, buff or command step runs.
                    MonoSingleton<Base.CommonUI>.Instance.ShowBannerTips("材料不足", false, 0.8f, 141);
                    return;
                }
            }
            else
            {
                MonoSingleton<Base.CommonUI>.Instance.ShowBannerTips("已经处于max", false, 0.8f, 141);
                return;
            }
        }
    }
}
