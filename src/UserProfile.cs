/*
 * Wraps one UProfile row in GameData.DB, found by slot, plus the rows hanging from it. Each puppy
 * gets a PuppyScoreData linked by UProfileId, five LevelScoreData linked by PuppyScoreDataId, and
 * BadgeData and AchievementData rows linked below those. Constructing a profile for an empty slot
 * creates all of these rows, and ClearData removes the puppy-side rows before the base clear.
 * Badge, achievement and level methods write to the database at once; the flag setters only change
 * data and call SetDirty.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class UserProfile : DBEntity<UProfile>
{
    public static int characterLimit = 6;

    public int Id
    {
        get { return data.SlotId; }
    }

    public bool IntroFirstPlay
    {
        get { return data.IntroFirstPlay; }
        set
        {
            data.IntroFirstPlay = value;
            SetDirty();
        }
    }

    public bool FirstPlay
    {
        get { return data.FirstPlay; }
        set
        {
            data.FirstPlay = value;
            SetDirty();
        }
    }

    public UserProfile(int slotId)
    {
        data = GetProfileData(slotId);
        if (data == null)
        {
            CreateData(slotId);
        }
    }

    public static UProfile GetProfileData(int slotId)
    {
        return GameData.DB.Find<UProfile>(p => p.SlotId == slotId);
    }

    public static bool ProfileExists(int slotId)
    {
        return GetProfileData(slotId) != null;
    }

    public override void ClearData()
    {
        foreach (Puppy pup in System.Enum.GetValues(typeof (Puppy)))
        {
            DeleteDataForPuppy(pup);
        }
        base.ClearData();
    }

    private void CreateData(int slotId)
    {
        CreateData(new UProfile()
        {
            SlotId = slotId,
            IntroFirstPlay = true,
            FirstPlay = true,
        });

        // Rereading gives data the stored row, whose Id the puppy rows below use as UProfileId.
        data = GetProfileData(slotId);

        foreach (Puppy pup in System.Enum.GetValues(typeof (Puppy)))
        {
            // Puppy.NONE gets no rows, so lookups for it find no PuppyScoreData.
            if (pup != Puppy.NONE) CreateDataForPuppy(pup);
        }
    }

    private PuppyScoreData GetPuppyScoreDataForProfile(Puppy puppyName)
    {
        int dataId = data.Id;
        // Puppy names are stored lowercased here and in CreateDataForPuppy, so lookups match only
        // because both sides lowercase.
        var puppyNameString = puppyName.ToString().ToLower();

        PuppyScoreData puppyScoreData = GameData.DB.Find<PuppyScoreData>((PuppyScoreData p) => p.PuppyName == puppyNameString && p.UProfileId == dataId);

        return puppyScoreData;
    }

    public List<LevelScoreData> GetLevelScoreDataForPuppy(Puppy puppyName)
    {
        PuppyScoreData puppyData = GetPuppyScoreDataForProfile(puppyName);

        var levelScoreData = GameData.DB.Table<LevelScoreData>().Where(l => l.PuppyScoreDataId == puppyData.Id).OrderBy(l => l.LevelNumber);

        return levelScoreData.ToList();
    }

    public LevelScoreData GetLevelScoreDataForPuppyForLevel(Puppy puppyName, int levelNumber)
    {
        Debug.Log("GetLevelScoreDataForPuppyForLevel : " + puppyName);
        PuppyScoreData puppyData = GetPuppyScoreDataForProfile(puppyName);
        var levelScoreData = GameData.DB.Find<LevelScoreData>((LevelScoreData l) => l.PuppyScoreDataId == puppyData.Id && l.LevelNumber == levelNumber);

        return levelScoreData;
    }


    public List<BadgeData> GetBadgesForLevel(LevelScoreData level)
    {
        var badges = GameData.DB.Table<BadgeData>().Where(b => b.LevelScoreDataId == level.Id);
        return badges.ToList();
    }

    public void AddBadgeToLevel(LevelScoreData scoreData, BadgeCollectableType badge)
    {
        var type = badge.ToString().ToLower();

        // Nothing checks for an existing badge of that type, so adding it twice stores two rows;
        // the same holds for achievements.
        GameData.DB.Insert(new BadgeData {LevelScoreDataId = scoreData.Id, BadgeType = type});
    }


    private List<AchievementData> GetAchievementDataForPup(Puppy pup)
    {
        PuppyScoreData puppyData = GetPuppyScoreDataForProfile(pup);
        var id = puppyData.Id;
        var achievements = GameData.DB.Table<AchievementData>().Where(a => a.PuppyId == id);

        return achievements.ToList();
    }

    public List<int> GetAchievementIndexesForPup(Puppy pup)
    {
        var list = GetAchievementDataForPup(pup).Select(a => a.AchievementId);
        return list.ToList();
    }

    public void AddAchievementForPup(Puppy pup, int achievementIndex)
    {
        // PuppyId holds this profile's PuppyScoreData row Id, not the enum value, so achievements
        // are kept per profile and puppy.
        GameData.DB.Insert(new AchievementData {PuppyId = GetPuppyScoreDataForProfile(pup).Id, AchievementId = achievementIndex});
    }

    public void SaveLevelData(LevelScoreData scoreData)
    {
        GameData.DB.Update(scoreData);
    }

    private void CreateDataForPuppy(Puppy puppyName)
    {
        int dataId = data.Id;
        var puppyString = puppyName.ToString().ToLower();

        GameData.DB.Insert(new PuppyScoreData()
        {
            UProfileId = dataId,
            PuppyName = puppyString,
        });

        var puppyScore = GetPuppyScoreDataForProfile(puppyName);

        // Every puppy starts with five level rows, LevelNumber 0 to 4, none with the special
        // object collected.
        for (int i = 0; i < 5; i++)
        {
            GameData.DB.Insert(new LevelScoreData()
            {
                PuppyScoreDataId = puppyScore.Id,
                LevelNumber = i,
                SpecialObjectCollected = false,
            });
        }
    }

    private void DeleteDataForPuppy(Puppy puppyName)
    {
        PuppyScoreData puppyScoreData = GetPuppyScoreDataForProfile(puppyName);

        // A puppy with no row, such as NONE or one already cleared, is skipped, so ClearData can
        // walk every enum value.
        if (puppyScoreData != null)
        {
            List<LevelScoreData> scores = GameData.DB.Table<LevelScoreData>().Where(l => l.PuppyScoreDataId == puppyScoreData.Id).ToList();

            // Children go before parents: each level's badges, then the level, then achievements,
            // and the puppy row last.
            foreach (LevelScoreData levelScoreData in scores)
            {
                var badges = GetBadgesForLevel(levelScoreData);

                foreach (BadgeData badgeData in badges)
                {
                    GameData.DB.Delete(badgeData);
                }

                GameData.DB.Delete(levelScoreData);
            }

            scores = null;

            List<AchievementData> achievements = GetAchievementDataForPup(puppyName);
            foreach (AchievementData achievementData in achievements)
            {
                GameData.DB.Delete(achievementData);
            }

            GameData.DB.Delete(puppyScoreData);
        }
    }
}
