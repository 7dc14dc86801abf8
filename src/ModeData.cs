/*
 * Holds one mode's level progress as parallel arrays of level state and star count, with helpers
 * to turn them into a string and to derive unlock and star totals. Star and progress sums count a
 * level when its state is 1 or 2, while GetlevelIsUnlock accepts only 2.
 */
using System;
using System.Text;

public class ModeData
{
    public int ID;
    public string ModeName;
    public int LevelCount;
    public int[] LevelStates;
    public int[] LevelStars;
    public int LockState;

    public string ToString(int index)
    {
        return string.Format("{0}:{1}", LevelStates[index], LevelStars[index]);
    }

    /// <summary>
    /// Encodes each level as state:stars joined by '|'; states [2,1,0] with stars [3,2,0] give
    /// 2:3|1:2|0:0.
    /// </summary>
    public string ArrayToString()
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < LevelCount; ++i)
        {
            if (i == 0)
            {
                builder.Append(ToString(i));
            }
            else
            {
                builder.Append("|");
                builder.Append(ToString(i));
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// Reverses ArrayToString by writing into the existing arrays, which must be allocated and at
    /// least as long as the number of '|' segments; every segment needs a ':'.
    /// </summary>
    public void StringToArray(string file)
    {
        string[] levels = file.Split('|');
        for (int i = 0; i < levels.Length; ++i)
        {
            string[] parts = levels[i].Split(':');
            LevelStates[i] = int.Parse(parts[0]);
            LevelStars[i]  = int.Parse(parts[1]);
        }
    }

    public int GetUnlockLevel()
    {
        int unlockLevel = 1;
        // Scans back from the last level to the first with state 1 or 2 and returns its 1-based
        // number, so states [2,2,1,0,0] give 3; with no match the result stays 1.
        for (int i = LevelCount - 1; i >= 0; --i)
        {
            if (LevelStates[i] == 2 || LevelStates[i] == 1)
            {
                unlockLevel = i + 1;
                break;
            }
        }

        if (LevelStates[LevelCount - 1] == 2)
            return LevelCount;

        return unlockLevel;
    }

    public bool GetlevelIsUnlock(int level)
    {
        if (level > LevelStates.Length)
            return false;

        // level is 1-based, so level 1 reads index 0.
        return LevelStates[level - 1] == 2;
    }

    public int GetCurChapterAllStart(int chapter)
    {
        return 15;
    }

    public int GetChapterTotalStart(int chapter)
    {
        return chapter * 15;
    }

    /// <summary>
    /// Chapters span five levels: chapter 2 sums the stars at indices 5 to 9 whose state is 1 or 2,
    /// and a chapter past the array end returns 0.
    /// </summary>
    public int GetPassLevelStart(int chapter)
    {
        int end = chapter * 5;
        if (end > LevelStates.Length)
            return 0;

        int stars = 0;
        for (int i = end - 5; i < end; ++i)
        {
            if (LevelStates[i] == 1 || LevelStates[i] == 2)
            {
                stars += LevelStars[i];
            }
        }
        return stars;
    }

    public int GetTotalStar()
    {
        int total = 0;
        for (int i = 0; i < LevelStars.Length; ++i)
        {
            total += LevelStars[i];
        }
        return total;
    }
}
