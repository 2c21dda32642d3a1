/*
 * Holds tuning values in a ScriptableObject asset, edited in the Inspector and read at runtime
 * through GameManager.Settings. The code reads the splash hue spread, perfect point bounds, level
 * finish base, review count, ruby rewards, and the ring, obstacle and fever colours. Field
 * initializers give the defaults a new asset starts with.
 */
using UnityEngine;

public class GameSettings : ScriptableObject {

    public Color NormalObstacle;
    public Color NormalRing;
    public Color FeverBG;
    public Color FeverObstacle;
    public Color FeverRing;
    public float BallSplashDropHueDistortionRate = 0.1f;
    public float BallJumpAnimSpeed = 2f;

    public float NextLevelDistance = 100.0f;

    public int LevelUpNodesPerSecond = 5;

    [Header("Level Segment Settings")]
    [Space(10)]
    public int SegmentsPerLevel;

    public int LevelRoadAmount = 1;
    public int MaxLevel = 2;
    public int RingStartOffset = 20;
    public int ObstacleStartOffset = 16;
    public int BonesPerObstacle = 8;
    public float MinDensityOfRings = 0.1f;
    public float MaxDensityOfRings = 0.5f;
    public float MinDensityOfObstacles = 0.1f;
    public float MaxDensityOfObstacles = 0.5f;
    public float MinTimeScale = 0.5f;
    public float MaxTimescale = 1f;

    public int LevelUpSphereScore = 50;
    public float FinalTargetDistanceScale = 2f;
    public int InitialRingSkipCount = 2;

    public float MinimumFog = 50f;
    public float MaximumFog = 100f;

    public float FogStartEndDistance = 10;

    [Header("Bonus Stage Settings")]
    [Space(10)]
    public int BonusRingAmount;
    public float DistancePerBonusRing;
    public float BonusRingOffsetDistance;
    public float BonusStageMovementSpeed;
    public float BonusStageHeight;
    public float BonusStageLeapDistance;
    /// <summary>
    /// Computed rather than stored: the leap distance plus the descent offset. A leap of 5 with an
    /// offset of 2 gives a drop of 7.
    /// </summary>
    public float BonusStageDropDistance
    {
        get
        {
            return BonusStageLeapDistance + BonusDescentionExtraOffset;
        }
    }
    public float BonusAscentionTime;
    public float BonusDescentionTime;
    public float BonusDescentionExtraOffset;
    public float MaxBonusRingDistortionStep;
    public float BnsRngScaleTimeScale = 0.2f;
    public float BnsRngScaleAnimTime = 0.5f;
    public float BnsRngShatterAmount = 0.2f;
    public float BnsRngShatterAnimTime = 1f;
    public float BnsRngScaleAmountPerFrame = 1.2f;
    public float BnsRngBrokenScaleAmountPerFrame = 1.05f;

    [Header("Road Material Settings")]
    public Material DefaultRoadMaterial;

    public Material EndOfTheRoadMaterial;

    /// <summary>
    /// Bounds on OnPerfect's per-ring base. The minimum applies to streaks up to 3, and the maximum
    /// caps longer streaks.
    /// </summary>
    public int BasePerfectPointsMin = 1;

    public int BasePerfectPointsMax = 5;

    [Header("Level Finish Settings")]
    public int LevelFinishScoreBase = 100;

    [Header("Native Review")]
    public int PlayCountToShowReview = 10;

    [Header("Misc")]
    public int GameCountBeforeExtraGems = 4;
    /// <summary>
    /// Paid by LevelFinishMultiplier once a bullseye has been hit; otherwise NormalFinishRubyAmount
    /// is paid.
    /// </summary>
    public int BullseyeRubyAmount = 25;
    public int NormalFinishRubyAmount = 10;
}
