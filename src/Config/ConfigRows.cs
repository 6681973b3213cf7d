namespace Common
{
    /// <summary>Global_Const.csv: a named constant.</summary>
    public class GlobalConst
    {
        public int Id;
        public string Name;
        public string Value;
    }

    /// <summary>
    /// Job.csv: one level of a job type. Properties, since JobConfigSon copies them by reflection.
    /// </summary>
    public class JobConfig
    {
        public int Job_ID { get; set; }
        public int Job_LV { get; set; }
        // The job type's name, shared by every level of one type.
        public string Job_Desc { get; set; }
        // Salary per day.
        public int Job_Salary { get; set; }
        // "0" or "type|n": type 1 = IQ, any other = EQ.
        public string Job_Req1 { get; set; }
        public string Job_Req2 { get; set; }
        // "id|weight;id|weight", weights in 1/10000.
        public string Job_Event { get; set; }
        public int Job_Req_Exp { get; set; }
        // 0 = the last level.
        public int Next_ID { get; set; }
    }

    /// <summary>JobEvent.csv: a random job event.</summary>
    public class EventCfg
    {
        public int Event_ID;
        public string Event_Name;
        public string Event_Desc;
        // "id|num", id 10000 = money.
        public string Event_Reward;
        public string Bg_Icon;
        // 0 reward only, 1 reward or ad, 2 ad only.
        public int AD_Support;
        public int Is_Unique;
    }

    /// <summary>Npc.csv: a collectable NPC and its side-story chapter.</summary>
    public class NpcConfig
    {
        public int Id;
        public string Name;
        public string Desc;
        public string Icon2;
        public int FbId;
        public int CallreqItem;
        public int CallreqItemCount;
    }

    /// <summary>Chapter.csv: Plot_Fb 1 = main line, 0 = NPC side story; SceneValue = player level needed.</summary>
    public class ChapterConfig
    {
        public int Id;
        public string Name;
        public int Plot_Fb;
        public int SceneValue;
    }

    /// <summary>Group.csv: one part (level) of a chapter; item id 0 = none.</summary>
    public class GroupConfig
    {
        public int Id;
        public int Belong;
        public int Part;
        public string BgIcon;
        public int StoryId;
        public int BasicItemId;
        public int BasicItemNum;
        public int ItemId1;
        public int ItemId2;
        public int ItemId3;
        public int ItemId4;
        public int ItemId5;
        public int ItemNum1;
        public int ItemNum2;
        public int ItemNum3;
        public int ItemNum4;
        public int ItemNum5;
        public string Target;
        public string WinDesc;
        public string LoseDesc;
    }

    /// <summary>Item.csv: Type 1 small furniture, 2 goods, 3 special furniture fragments, 4 money.</summary>
    public class ItemConfig
    {
        public int Id;
        public int Type;
        public string Icon;
        public string Name;
    }

    /// <summary>SmallFurniture.csv: Id = its type-1 item id; GuideId = the normal furniture that guides it.</summary>
    public class SmallFurniture
    {
        public int Id;
        public int GuideId;
        public int BuffId;
        public int BuffValue;
        public string Icon;
        public string Name;
        public string Desc;
        public string BuffDesc;
    }

    /// <summary>SpecialSuite.csv: one level of a special furniture; NextId 0 = max level, UpLevelVount 0 = no upgrade.</summary>
    public class SpecialSuite
    {
        public int Id;
        public string Key;
        public int Level;
        public int NextId;
        public int UpLevelItem;
        public int UpLevelVount;
        public int BuffId;
        public int BuffValue;
        public int CallreqItem;
        public int CallreqItemCount;
        public string Icon;
        public string Name;
        public string Desc;
        public string BuffDesc;
    }

    /// <summary>TheatreConfig.csv: a small amphitheater show; Duration in seconds, Reward in money.</summary>
    public class SmallAmphitheaterConfig
    {
        public int Id;
        public string Name;
        public int Duration;
        public int Reward;
    }

    /// <summary>
    /// Story.csv: a level's chat; Text lines joined by '|'. Value 0 = a failing choice, 1..5 = the pass
    /// value SetFlowerCommand rates; an empty Choice = no such choice.
    /// </summary>
    public class StoryConfig
    {
        public int Id;
        public string Text;
        public string Choice1;
        public int Value1;
        public string Choice2;
        public int Value2;
        public string Choice3;
        public int Value3;
    }
}
