/*
 * Holds one level's road pieces and derives from them the bones the player moves along and the
 * rings placed over them. GeneratePaths must run once Roads is filled: it builds MovementPath from
 * the roads' inner parts, samples RingPath from it at fixed spacing, then places pooled rings on
 * chosen ring bones. The end pose gives where the next level starts, and CleanUp returns roads and
 * rings to the pooler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarnoNo;
using System;

public class Level {
    private static List<int[]> probabilyList;
    public List<RoadPart> Roads;

    public List<Transform> MovementPath;
    public List<Transform> RingPath;

    /// <summary>
    /// Integer division: with a setting of 15, a short level gets 7 roads.
    /// </summary>
    public int LevelRoadAmount { get { return GameManager.Instance.Settings.LevelRoadAmount /(IsShort ? 2 : 1); } }

    private List<CirclePoolable> rings;

    public Vector3 StartPosition;
    public Vector3 EndPosition;
    public Quaternion StartRotation;
    public Quaternion EndRotation;

    public int LevelNumber;
    public int SegmentNumber;

    bool isGenerate;
    public bool IsShort;
    static Level()
    {
        probabilyList = new List<int[]>();

        probabilyList.Add(new int[] { 55, 30, 15, 0, 0 });
        probabilyList.Add(new int[] { 40, 35, 20, 5, 0 });
        probabilyList.Add(new int[] { 30, 35, 25, 10, 0 });
        probabilyList.Add(new int[] { 25, 30, 30, 15, 0 });
        probabilyList.Add(new int[] { 20, 35, 30, 14, 1 });
        probabilyList.Add(new int[] { 20, 25, 35, 18, 2 });
        probabilyList.Add(new int[] { 15, 20, 36, 25, 4 });
    }
    public Level() {
        Roads = new List<RoadPart>();
        MovementPath = new List<Transform>();
        RingPath = new List<Transform>();
        rings = new List<CirclePoolable>();
    }

    public Matrix4x4 EndPosRotation { get { return Matrix4x4.Rotate(EndRotation); } }

    public Vector3 NextLevelStartPosition
    {
        get
        {
            // With a distance of 10 and no end rotation, the next level starts 10 units ahead of
            // EndPosition on Z.
            Vector3 forwardDirection = EndPosRotation * new Vector3(0, 0, GameManager.Instance.Settings.NextLevelDistance);
            return EndPosition + forwardDirection;
        }
    }

    public Quaternion NextLevelStartRotation
    {
        get{ return EndRotation; }
    }

    public void CleanUp() {
        // Level is not a MonoBehaviour, so the coroutine runs on the RoadFactory singleton.
        MonoSingleton<RoadFactory>.Instance.StartCoroutine(CleanUpRoutine());
    }
    IEnumerator CleanUpRoutine() {
        yield return new WaitForSeconds(1);
        // One second after CleanUp, each part is moved under the pooler's transform before it is
        // deactivated.
        foreach (RoadPart road in Roads) {
            road.transform.SetParent (MonoSingleton<GarnoNo.ObjectPooler>.Instance.transform);
            road.Deactivate ();
        }

        foreach (CirclePoolable ring in rings) {
            ring.transform.SetParent(MonoSingleton<ObjectPooler>.Instance.transform);
            ring.Deactivate();
        }
    }

    int bonesPerObstacle { get { return GameManager.Instance.Settings.BonesPerObstacle; } }
    int ringStartOffset { get { return GameManager.Instance.Settings.RingStartOffset; } }
    
    public void CircleGenerate()
    {
        float difficulty = GameDifficultyHandler.RingDifficulty(LevelNumber - 1);
 
        // roadCount starts above noRingCount, so the first bone past the skipped ones always gets
        // a ring; a ring resets it to 0 and a failed roll adds one, so at most two bones in a row
        // go without a ring.
        int noRingCount = 1;
        int roadCount = noRingCount + 1;

        int skipCount = GameManager.Instance.Settings.InitialRingSkipCount;
        for(int i = 0; i < RingPath.Count; i++)
        {
            Transform boneTransform = RingPath[i];
            // The last ring bone gets a ring regardless of the roll, unless it falls within the
            // initial skip count.
            bool isLastRing = i == (RingPath.Count - 1);

            if (skipCount > 0) {
                skipCount--;
                continue;
            }

            if (isLastRing || roadCount > noRingCount || UnityEngine.Random.value < (difficulty))
            {
                    CirclePoolable ring = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<CirclePoolable>(string.Empty);
                ring.EnableStarEffect();

                 ring.CircleRingHandler.SetPosT(UnityEngine.Random.value);


                    // The ring sits 1.3 plus the ring size's y above the bone along its up axis; a
                    // y of 2 gives 3.3.
                    Vector3 posOffset = new Vector3(0, (1.3f + GameDifficultyHandler.RingSize(LevelNumber - 1).y), 0);
                    Vector3 pos = boneTransform.position + (boneTransform.up * posOffset.y);


                 ring.transform.position = pos;
                 ring.transform.rotation = boneTransform.rotation;
                 ring.Torus.transform.localScale = GameDifficultyHandler.RingSize(LevelNumber - 1);

                 if(UnityEngine.Random.value < (GameDifficultyHandler.RingMovement(LevelNumber - 1)))
                 {
                     ring.StartMoving();
                 }
                    rings.Add(ring);
                    ring.transform.SetParent(RoadFactory.Instance.RingParent);
                    if (SegmentNumber == 0)
                    {
                        // First-segment rings start at zero scale and are grown later by
                        // CircleAppear.
                        ring.transform.localScale = Vector3.zero;
                    }
                    roadCount = 0;
                }
                else 
                 roadCount++;
        }

        }

    public void CircleAppear() {
        float delay = 0;
        float range = 0.2f;

        foreach (CirclePoolable ring in rings)
        {
            ring.EnableStarEffect();
            // Each ring starts growing 0.2 s after the previous one: delays 0, 0.2, 0.4 and so on.
            iTween.ScaleTo(ring.gameObject, iTween.Hash("scale", Vector3.one, "time",0.5f, "delay", delay,"easetype", iTween.EaseType.easeOutBack));
            delay += range;
        }
    }
    
    public void GeneratePaths()
    {
        // Order matters: ring bones index into MovementPath, and CircleGenerate reads RingPath.
        GenerateMovementPath();
        GenerateRingBoneList();

        CircleGenerate();
    }
    
    void GenerateMovementPath() {
        MovementPath = new List<Transform>();
       
        int boneCount = 0;
        int secureDistanceBetween = 8;
        foreach (RoadPart boneObject in Roads) {
            // Skips the first two and last two inner parts of each road, so a road with four or
            // fewer contributes none.
            for (int i = 2; i < boneObject.innerParts.Count - 2; i++) {
                Transform t = boneObject.innerParts[i];
                // The count runs across all roads, so the level's first eight eligible bones are
                // left off the path.
                if (boneCount++ >= secureDistanceBetween) {
                    MovementPath.Add(t);
                }
            }
        }
    }

    void GenerateRingBoneList() {
        RingPath = new List<Transform>();

        // With 50 movement bones, an offset of 5 and 10 bones per obstacle, maxCount is 4 and the
        // loop picks indices 5, 15 and 25, stopping one short of maxCount.
        int maxCount = (MovementPath.Count - ringStartOffset) / bonesPerObstacle;
        for(int i = 0; i < (maxCount - 1); i++)
        {
            int index = ringStartOffset + i * bonesPerObstacle;
            Transform t = MovementPath[index];
            RingPath.Add(t);
        }
    }


}
