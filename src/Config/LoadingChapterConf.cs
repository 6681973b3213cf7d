using System.Collections.Generic;
using System.Linq;
using Common;

/// <summary>
/// Holds the chapter, group and item tables; LoadingCsv() loads them.
/// </summary>
public class LoadingChapterConf : MonoSingleton<LoadingChapterConf>
{
    // Groups keyed by their chapter (Belong), each list ordered by Part.
    public Dictionary<int, List<GroupConfig>> GroupConfigDictById { get; private set; } = new();
    public Dictionary<int, ChapterConfig> ChapterConfigDictById { get; private set; } = new();
    public Dictionary<int, ItemConfig> ItemConfigDictById { get; private set; } = new();

    public void LoadingCsv()
    {
        ChapterConfigDictById = CsvController.LoadCsvData<ChapterConfig>("Chapter", false, true);
        ItemConfigDictById = CsvController.LoadCsvData<ItemConfig>("Item", false, true);
        GroupConfigDictById = CsvController.LoadCsvData<GroupConfig>("Group", false, true).Values
            .GroupBy(g => g.Belong)
            .ToDictionary(g => g.Key, g => g.OrderBy(x => x.Part).ToList());
    }
}
