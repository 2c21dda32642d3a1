using System.Collections;
using System.Collections.Generic;
using GarnoNo;
using UnityEngine;

/// <summary>
/// Lays the road. A Level is a chain of pooled RoadParts whose bones follow one another, each turned
/// by the road's curvature. Also places the finish platform and the bonus rings.
/// </summary>
public class RoadFactory : MonoSingleton<RoadFactory>
{
    [SerializeField] private Transform ringParent;
    [SerializeField] private FinishPlatformHandler finishPlatformPrefab;

    private int segmentNumber;
    private List<LevelUpRingPoolable> bonusRings = new List<LevelUpRingPoolable>();

    /// <summary>
    /// The level the ball is on. BallController waits until the first one is laid.
    /// </summary>
    public Level CurrentLevel { get; private set; }

    /// <summary>
    /// The level the ball has just left. GameManager.NextSegment cleans it up.
    /// </summary>
    public Level PassedLevel { get; private set; }

    public Transform RingParent
    {
        get { return ringParent; }
    }

    private GameSettings settings
    {
        get { return GameManager.Instance.Settings; }
    }

    void Start()
    {
        CurrentLevel = GenerateLevel(transform.position, transform.rotation, false);
    }

    public void SegmentStarted()
    {
        segmentNumber++;
    }

    /// <summary>
    /// The next level starts where BallController's descent lands: down by BonusStageHeight and
    /// forward by BonusStageDropDistance from the ball, facing the way the ball faces.
    /// </summary>
    public void GenerateSegment(Transform ball, bool isFinalSegment)
    {
        Vector3 start = ball.position - ball.up * settings.BonusStageHeight + ball.forward * settings.BonusStageDropDistance;

        PassedLevel = CurrentLevel;
        CurrentLevel = GenerateLevel(start, ball.rotation, isFinalSegment);
    }

    Level GenerateLevel(Vector3 position, Quaternion rotation, bool isShort)
    {
        Level level = new Level();
        // Counts from 1, as CircleGenerate reads the difficulty at LevelNumber - 1.
        level.LevelNumber = SJUserDataManager.Instance.RoadLevel + 1;
        level.SegmentNumber = segmentNumber;
        level.IsShort = isShort;
        level.StartPosition = position;
        level.StartRotation = rotation;

        float curvature = GameDifficultyHandler.Curvature(level.LevelNumber - 1);
        for (int i = 0; i < level.LevelRoadAmount; i++)
        {
            RoadPart road = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<RoadPart>();
            road.transform.SetParent(transform);
            // Each part bends left or right at random, so the road winds instead of circling.
            road.AllBoneRotation = new Vector3(0, Random.value < 0.5f ? -curvature : curvature, 0);
            LayRoad(road, ref position, ref rotation);
            if (level.Roads.Count > 0)
                level.Roads[level.Roads.Count - 1].NextRoad = road;
            level.Roads.Add(road);
        }

        level.EndPosition = position;
        level.EndRotation = rotation;
        level.GeneratePaths();
        return level;
    }

    /// <summary>
    /// Puts bone 0 at position and every later bone one bone spacing ahead of the one before,
    /// turned by AllBoneRotation. position and rotation come back as the last bone's, where the
    /// next part starts.
    /// </summary>
    void LayRoad(RoadPart road, ref Vector3 position, ref Quaternion rotation)
    {
        List<Transform> bones = road.innerParts;
        float depth = bones.Count > 1 ? Vector3.Distance(bones[0].position, bones[1].position) : 0;

        road.transform.position = position;
        road.transform.rotation = rotation;
        for (int i = 0; i < bones.Count; i++)
        {
            if (i > 0)
            {
                position += rotation * Vector3.forward * depth;
                rotation *= Quaternion.Euler(road.AllBoneRotation);
            }
            bones[i].position = position;
            bones[i].rotation = rotation;
        }
    }

    /// <summary>
    /// The platform sits where the final leap and dive land: the path's end plus its forward by
    /// BonusStageLeapDistance × FinalTargetDistanceScale.
    /// </summary>
    public FinishPlatformHandler GenerateFinishLine(MovementPath.PathPoint pathEnd)
    {
        Vector3 position = pathEnd.position + pathEnd.forward * settings.BonusStageLeapDistance * settings.FinalTargetDistanceScale;
        return Instantiate(finishPlatformPrefab, position, pathEnd.rotation);
    }

    /// <summary>
    /// Lays BonusRingAmount rings ahead of point, the first BonusRingOffsetDistance ahead and the
    /// rest DistancePerBonusRing apart. Each ring after the first moves sideways from the one before
    /// by up to MaxBonusRingDistortionStep. The last one is the final ring.
    /// </summary>
    public void GenerateBonusRings(Vector3 point, Quaternion rotation)
    {
        Vector3 forward = rotation * Vector3.forward;
        Vector3 right = rotation * Vector3.right;
        float side = 0;

        for (int i = 0; i < settings.BonusRingAmount; i++)
        {
            if (i > 0)
                side += Random.Range(-settings.MaxBonusRingDistortionStep, settings.MaxBonusRingDistortionStep);

            LevelUpRingPoolable ring = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<LevelUpRingPoolable>();
            ring.transform.SetParent(RingParent);
            ring.transform.position = point + forward * (settings.BonusRingOffsetDistance + i * settings.DistancePerBonusRing) + right * side;
            ring.transform.rotation = rotation;
            ring.IsFinalRing = i == settings.BonusRingAmount - 1;
            ring.Initialize(i * 0.1f);
            bonusRings.Add(ring);
        }
    }

    public List<LevelUpRingPoolable> GetBonusRings()
    {
        return bonusRings;
    }

    /// <summary>
    /// The rings stay in GetBonusRings until they go back to the pool, so a failed stage can still
    /// break them all right after this call.
    /// </summary>
    public void CleanUpBonusRings()
    {
        StartCoroutine(CleanUpBonusRingsRoutine(new List<LevelUpRingPoolable>(bonusRings)));
    }

    IEnumerator CleanUpBonusRingsRoutine(List<LevelUpRingPoolable> rings)
    {
        // Long enough for the shatter and fall, or the collect pulse, to finish.
        yield return new WaitForSeconds(Mathf.Max(settings.BnsRngShatterAnimTime, settings.BnsRngScaleAnimTime));

        foreach (LevelUpRingPoolable ring in rings)
        {
            // A ring another clean-up has already returned is left alone.
            if (!bonusRings.Remove(ring))
                continue;
            ring.transform.SetParent(MonoSingleton<ObjectPooler>.Instance.transform);
            ring.Deactivate();
        }
    }
}
