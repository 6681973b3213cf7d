/*
 * Sound kinds, a buff type with the fixed value 1001, and the small amphitheater's current show,
 * whose Duration is a float where the config row's is an int.
 */
namespace FindingLoveGame
{
    public enum SoundType
    {
        ClickSound,
        OpenAndCloseSound,
        WinSound,
        FailSound,
        GetAwardSound,
    }

    public enum BuffType
    {
        // 工资加成（每日额度）
        BuffType1001 = 1001,
    }

    /// <summary>
    /// 小剧场当前上演的一场。
    /// </summary>
    public class SmallAmphitheaterInfo
    {
        public int Id;
        public string Name;
        public float Duration;
    }
}
