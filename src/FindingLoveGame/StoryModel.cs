/*
 * Keeps story progress for each chapter, keyed by a chapter id string. It also holds the current
 * chapter index, the flower count, the unlocked NPC story ids and the red-dot lists, each loaded
 * from IStorage at init under its own key. Changes are saved by the method that makes them. New
 * entries created by the lookup helpers are not saved until a later save of the same key. A change
 * to CollectHeart also saves the whole chapter dictionary.
 */
using System.Collections.Generic;
using QFramework;

namespace FindingLoveGame
{
    /// <summary>
    /// 一章的进度：各小节的结果、已通过的小节数、下次要玩的小节（从 1 数）。
    /// </summary>
    public class ChapterData
    {
        /// <summary>
        /// Maps a part number, as a string, to that part's result; Chat treats a missing key as a
        /// part not yet passed.
        /// </summary>
        public Dictionary<string, int> PassPart = new Dictionary<string, int>();
        public int Index;
        public int JumpTo = 1;
    }

    /// <summary>
    /// 章节进度、当前章节、花朵数、解锁的 NPC 剧情和书本红点。小节结果的改动总伴随花朵变化，随之存档。
    /// </summary>
    public class StoryModel : AbstractModel, IStoryModel
    {
        private IStorage mStorage;
        private Dictionary<string, ChapterData> mChapterDataDict = new Dictionary<string, ChapterData>();
        private int mChapterIndex = 1;

        protected override void OnInit()
        {
            mStorage = this.GetUtility<IStorage>();
            mChapterDataDict = mStorage.Load("ChapterDataDict", mChapterDataDict);
            mChapterIndex = mStorage.Load("ChapterIndex", mChapterIndex);
            UnlockFbIds = mStorage.Load("UnlockFbIds", UnlockFbIds);
            RedDict = mStorage.Load("RedDict", RedDict);
            RandomPass.Value = mStorage.Load("RandomPass", RandomPass.Value);
            CollectHeart.Value = mStorage.Load("CollectHeart", CollectHeart.Value);
            // The handlers are registered after loading, so assigning the stored values does not
            // write them straight back.
            RandomPass.Register(value => mStorage.Save("RandomPass", value));
            CollectHeart.Register(value =>
            {
                mStorage.Save("CollectHeart", value);
                SaveChapterData();
            });
        }

        public BindableProperty<int> RandomPass { get; } = new BindableProperty<int>();
        public BindableProperty<int> CollectHeart { get; } = new BindableProperty<int>();
        public List<int> UnlockFbIds { get; private set; } = new List<int>();
        public Dictionary<string, List<int>> RedDict { get; private set; } = new Dictionary<string, List<int>>();

        public Dictionary<string, ChapterData> GetChapterDataDict()
        {
            // Returns the live dictionary; edits made through it are stored only when a later save
            // runs.
            return mChapterDataDict;
        }

        public ChapterData GetOneChapterDict(string belong)
        {
            // Looking up an unknown chapter adds an empty ChapterData whose JumpTo is 1.
            if (!mChapterDataDict.TryGetValue(belong, out var data))
            {
                data = new ChapterData();
                mChapterDataDict.Add(belong, data);
            }
            return data;
        }

        public int GetChapterIndex()
        {
            return mChapterIndex;
        }

        public void SetChapterIndex(int index)
        {
            mChapterIndex = index;
            mStorage.Save("ChapterIndex", mChapterIndex);
        }

        public void SetOneChapterIndex(string belong, string part)
        {
            // part must parse as an int: "3" sets JumpTo to 3.
            GetOneChapterDict(belong).JumpTo = int.Parse(part);
            SaveChapterData();
        }

        public void AddNpcFbStory(int fbId)
        {
            // Duplicate ids are ignored, and nothing is saved for them.
            if (!UnlockFbIds.Contains(fbId))
            {
                UnlockFbIds.Add(fbId);
                mStorage.Save("UnlockFbIds", UnlockFbIds);
            }
        }

        public void AddRedEvent(int type, int id)
        {
            // RedDict keys are the type number written as a string, so type 2 uses the key "2".
            var list = GetOneRedListData(type);
            if (!list.Contains(id))
            {
                list.Add(id);
                mStorage.Save("RedDict", RedDict);
            }
        }

        public List<int> GetOneRedListData(int type)
        {
            if (!RedDict.TryGetValue(type.ToString(), out var list))
            {
                list = new List<int>();
                RedDict.Add(type.ToString(), list);
            }
            return list;
        }

        private void SaveChapterData()
        {
            mStorage.Save("ChapterDataDict", mChapterDataDict);
        }
    }
}
