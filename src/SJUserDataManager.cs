/*
 * Holds game-wide player values on top of the base user-data manager. DeathCount, RoadLevel,
 * SelectedBall and SelectedRoad each read PlayerPrefs once, on their first get, and cache the
 * result. Their setters update the cache and write PlayerPrefs straight away, while CurrentScore
 * and IsLevelUp live only in memory.
 */
using GarnoNo;
using UnityEngine;

#pragma warning disable 0649
public class SJUserDataManager : RGUserDataManager
{
    public static new SJUserDataManager Instance    { get { return MonoSingleton<RGUserDataManager>.Instance as SJUserDataManager; } }

    private static readonly string DeathCountKey    = "DeathCount";
    private static readonly string RoadLevelKey     = "RoadLevel";
    private readonly string SelectedBallKey = "SelectedBall";
    private int deathCount;
    private bool isDeathCountLoaded                 = false;
    public int DeathCount
    {
        get
        {
            // After this first read, changes other code makes in PlayerPrefs are not seen here.
            if (!isDeathCountLoaded)
            {
                isDeathCountLoaded      = true;
                deathCount              = PlayerPrefs.GetInt(DeathCountKey, 0);
            }
            return deathCount;
        }
        // A set before any get leaves the loaded flag false, so the next get re-reads the value
        // just written.
        set
        {
            deathCount                  = value;
            PlayerPrefs.SetInt(DeathCountKey, deathCount);
        }
    }

    private int roadLevel;
    private bool isRoadLevelLoaded                 = false;
    public int RoadLevel
    {
        get
        {
            if(!isRoadLevelLoaded)
            {
                isRoadLevelLoaded           = true;
                roadLevel                   = PlayerPrefs.GetInt(RoadLevelKey, 0);
            }
            return roadLevel;
        }
        set
        {
            roadLevel                       = value;
            PlayerPrefs.SetInt(RoadLevelKey, roadLevel);
        }
    }

    public int CurrentScore                 { get; set; }

    public bool IsLevelUp                   { get; set; }

    /// <summary>
    /// IsLevelUp is cleared after the base Init has run.
    /// </summary>
    public override void Init()
    {
        base.Init();
        IsLevelUp                   = false;
    }

    private int selectedBall;
    private bool isSelectedBallLoaded                 = false;
    public int SelectedBall
    {
        get
        {
            if(!isSelectedBallLoaded)
            {
                isSelectedBallLoaded    = true;
                // -1 means no ball has been chosen yet.
                selectedBall            = PlayerPrefs.GetInt(SelectedBallKey, -1);                
            }
            return selectedBall;
        }
        set
        {
            selectedBall                = value;
            PlayerPrefs.SetInt(SelectedBallKey, value);
        }
    }

    private int selectedRoad;
    private bool isSelectedRoadLoaded               = false;
    private readonly string SelectedRoadKey         = "SelectedRoad";
    public int SelectedRoad
    {
        get
        {
            if (!isSelectedRoadLoaded)
            {
                isSelectedRoadLoaded                = true;
                // -1 means no road has been chosen; RoadPattern.State then treats Ruby-type
                // patterns as selected.
                selectedRoad                        = PlayerPrefs.GetInt(SelectedRoadKey, -1);
            }
            return selectedRoad;
        }
        set
        {
            selectedRoad            = value;
            PlayerPrefs.SetInt(SelectedRoadKey, value);
        }
    }
}
