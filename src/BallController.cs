/*
 * Moves a ball along a generated road path with coroutines, turning elapsed time into a 0–1 path
 * fraction, while Update shifts a child side-control transform from horizontal drag input.
 * MovementRoutine waits for a level and for a bounce after the game starts, walks the path, and
 * eases the ball to a stop on death. After a continue it rewinds and resumes, and at the path's
 * end it calls GameManager.LevelUp. The public LevelUp entry runs an ascent, then either a descent
 * onto the finish platform with a splat and score multiplier, or a bonus-ring run, a new segment
 * and a descent. Flags set by callbacks (OnBallBounce, UseContinue, TriggerEntered) are polled by
 * these coroutines, and the class also recolors particles and blends fog.
 */
using GarnoNo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallController : RGMonoBehaviour
{
    /// <summary>
    /// Seconds needed to cross a path at BonesPerSecond nodes per second, e.g. 40 nodes at 4 per
    /// second gives 10 s. Dividing the path timer by this gives the path fraction. BonesPerSecond
    /// must be positive, or the result is infinite and the path loop never ends.
    /// </summary>
    float levelFinishTime(int totalBones) => totalBones / (float)BonesPerSecond;
    /// <summary>
    /// Same time-per-node rule as levelFinishTime, but the rate comes from the shared settings and
    /// is used by LevelUpRoutine.
    /// </summary>
    public float levelUpFinishTime(int totalNodes) => totalNodes / (float)GameManager.Instance.Settings.LevelUpNodesPerSecond;
    public bool IsDead { get; private set; }
    /// <summary>
    /// Half-width of the sideways range: MoveAsideBall clamps the side-control local x to
    /// ±SideLimit.
    /// </summary>
    public float SideLimit = 5;
    /// <summary>
    /// Sideways units moved for a drag across the full screen width.
    /// </summary>
    public float SideForce = 10;


    public CameraFollow mainCam;
    [SerializeField] Transform ballSideControl;
    [SerializeField] Transform cameraPoint;
    [Range(0.05f, 1)] public float MovementTime = 1;
    /// <summary>
    /// Local-space offset added to each path point. It is multiplied by localToWorldMatrix as a
    /// Vector4 with w = 0, so it is rotated and scaled with the ball but not translated.
    /// </summary>
    public Vector3 Offset;
    public int BonesPerSecond = 1;
    int boneIndex = 0;
    [SerializeField] ParticleSystem ballSplashParticle;
    [SerializeField] ParticleSystem ballDropParticle;
    [SerializeField] ParticleSystem ballPopParticle;
    [SerializeField] ParticleSystem perfectSplashParticle;
    [SerializeField] ParticleSystem perfectTextParticle;
    [SerializeField] ParticleSystem bonusRingParticle;
    [SerializeField] ParticleSystem finalBonusRingParticle;
    [SerializeField] ParticleSystem ballReviveParticle;
    [SerializeField] ParticleSystem ballRevivalPopParticle;
    [SerializeField] BallAnim ballAnim;
    [SerializeField] ParticleSystem ballTrailSplashParticle;
    [SerializeField] ParticleSystem ballTrailParticle;
    [SerializeField] Material ballMat;
    bool isBonusInProgress => GameManager.Instance.IsBonusInProgress;
    /// <summary>
    /// True once the level is completed or while the level number is below 3, so those runs end at
    /// a finish line instead of bonus rings.
    /// </summary>
    bool isFinalSegment => GameManager.Instance.IsLevelCompleted ||GameManager.Instance.CurrentLevelNumber < 3;
    [SerializeField] TMPro.TextMeshProUGUI perfectText;
    [SerializeField] TMPro.TextMeshProUGUI perfectPointText;

    public Color BallColor = Color.white;
    /// <summary>
    /// Set by OnBallBounce so that movement starts, or resumes after a continue, only on a bounce,
    /// keeping the bounce animation in phase.
    /// </summary>
    bool isReadyToStart, isReadyToContinue;
    /// <summary>
    /// Chosen when the next section is decided; it selects the finish-platform branch in
    /// SegmentTransitionRoutine and the scaled, slowed-time leap in both ascent and descent.
    /// </summary>
    bool isFinalSplatInProgress;
    /// <summary>
    /// Set at the start of the final leap; it stops MoveAsideBall so the landing spot is fixed by
    /// the side position at takeoff.
    /// </summary>
    bool isInFinalLeap;
    bool isBallSplat;
    [SerializeField] FinalSplatHandler finalSplat;
    [SerializeField] MeshRenderer ballMeshRenderer;
    /// <summary>
    /// Assigned only when a finish line is generated; DecidePoint checks it for null, and
    /// SegmentTransitionRoutine uses it only in the finish branch.
    /// </summary>
    FinishPlatformHandler finishPlatform;

    void Start() => StartBallMovement();

    public void StartBallMovement() {
        StartCoroutine(MovementRoutine());
    }

    private void Update() => MoveAsideBall();
    [SerializeField] MeshFilter ballMesh;
    public void UpdateBallMesh(Mesh mesh) {
        ballMesh.sharedMesh = mesh;
    }
    /// <summary>
    /// Pulls the camera anchor to local z −6 for play; GameEnded moves it back to −9 while the ball
    /// waits dead for a continue.
    /// </summary>
    public void GameStarted() {
        var point = cameraPoint.localPosition;
        point.z = -6;
        cameraPoint.localPosition = point;
    }

    public void GameEnded() {
        var point = cameraPoint.localPosition;
        point.z = -9;
        cameraPoint.localPosition = point;
    }

    //Main ball movement sequence
    IEnumerator MovementRoutine() {
        // Scales path speed. After death it eases from 1 to 0 over deathAnimTime (1 s), so the
        // ball slides to a halt instead of stopping at once.
        float deathMovementMultiplier = 1f;
        float deathAnimTime = 1f;
        float deathTimer = 0f;
        while (RoadFactory.Instance.CurrentLevel == null) yield return null;
        // Parks the ball on the first path node while the idle bounce plays.
        transform.position = RoadFactory.Instance.CurrentLevel.MovementPath[0].position
            + (Vector3)(transform.localToWorldMatrix * Offset);
        float timerStartAnim = 0;
        // Fixed per level from the level number; it speeds up both the idle bounce and travel
        // along the path.
        float difficultyMultiplier = GameDifficultyHandler.BallSpeed(GameManager.Instance.CurrentLevelNumber);
        // The idle bounce runs on its own timer. The loop exits only after the game has started
        // and OnBallBounce has reported a bounce.
        while (!GameManager.Instance.IsGameStarted || !isReadyToStart) {
            timerStartAnim += TimeManager.DeltaTime*difficultyMultiplier;
            ballAnim.BounceAnimT = Mathf.Repeat(timerStartAnim*GameManager.Instance.Settings.BallJumpAnimSpeed,1);
            yield return null;
        }

        MovementPath path = new MovementPath();
        path.PathNodes = RoadFactory.Instance.CurrentLevel.MovementPath;

        // Start the path timer at the current bounce phase. The bounce below is the timer times
        // BallJumpAnimSpeed, so the phase is divided by it and the bounce carries on with no jump.
        float timer = ballAnim.BounceAnimT / GameManager.Instance.Settings.BallJumpAnimSpeed;
        GameStarted();
        // Guards the one-time choice between finish line and bonus rings. Short levels make that
        // choice before moving instead of at the halfway mark.
        bool isNextSectionDecided = false;
        if (RoadFactory.Instance.CurrentLevel.IsShort) {
            isNextSectionDecided = true;
            isFinalSplatInProgress = isFinalSegment;
            if (isFinalSegment) finishPlatform = RoadFactory.Instance.GenerateFinishLine(path.Evaluate(1));
        }

        //Go through entire path
        while(timer < levelFinishTime(path.PathPositionNodes.Count)) {

            // The timer advances in path seconds. While dead it slows with
            // deathMovementMultiplier, and once the multiplier reaches 0 the ball stays in place.
            timer += TimeManager.DeltaTime * deathMovementMultiplier*difficultyMultiplier;

            if(IsDead) {
                deathTimer += TimeManager.DeltaTime;
                if (deathTimer < deathAnimTime)
                    deathMovementMultiplier = Mathf.Lerp(1f, 0f, deathTimer / deathAnimTime);
                else {
                    // Once the death ease has finished, the coroutine stays here until UseContinue
                    // sets isContinueUsed. It then clears the death state and recenters the side
                    // control.
                    yield return new WaitUntil(() => isContinueUsed);
                    isContinueUsed = false;
                    IsDead = false;
                    GameEnded();
                    deathMovementMultiplier = 1f;
                    deathTimer = 0f;
                    ballSideControl.localPosition = new Vector3(0, ballSideControl.localPosition.y, ballSideControl.localPosition.z);
                    float levelFinishTime = this.levelFinishTime(path.PathPositionNodes.Count);
                    // The path fraction at death is snapped back by the path's previous-bounce
                    // lookup (argument 2) and converted back to seconds. For example, with 10 s
                    // total, timer 6.3 gives 0.63, and a lookup result of 0.5 gives timer 5.
                    float reviveT = timer / levelFinishTime;
                    timer = path.GetPreviousBouncePoint(reviveT, 2, BonesPerSecond) * levelFinishTime;
                    timerStartAnim = 0;
                    reviveT = timer / levelFinishTime;
                    var p = path.Evaluate(reviveT);
                    transform.position = p.position + (Vector3)(transform.localToWorldMatrix * Offset);
                    transform.rotation = p.rotation;
                    transform.localScale = p.localScale;
                    // Gravity is pointed along the ball's down axis so physics objects fall toward
                    // the road as it twists.
                    Physics.gravity = transform.up * -9.81f;
                    isReadyToContinue = false;
                    SoundManager.PlaySound(AudioTypes.TimeNormal, 0.8f);
                    yield return BallReviveAnimationRoutine();
                    SoundManager.PlaySound(AudioTypes.TargetSplat, 1.3f);
                    ballAnim.BallRevive();
                    // Same gate as at the start: the continue must have begun, and a bounce must
                    // have set isReadyToContinue.
                    while(!GameManager.Instance.IsContinueStarted || !isReadyToContinue) {
                        timerStartAnim += TimeManager.DeltaTime * difficultyMultiplier;
                        ballAnim.BounceAnimT = Mathf.Repeat(timerStartAnim * GameManager.Instance.Settings.BallJumpAnimSpeed, 1f);
                        yield return null;
                    }
                    GameStarted();
                }
                
            }

            // The bounce phase comes from the path timer, so bounces happen at fixed points along
            // the path.
            ballAnim.BounceAnimT = Mathf.Repeat(timer*GameManager.Instance.Settings.BallJumpAnimSpeed, 1);
            float lerpT = timer / levelFinishTime(path.PathPositionNodes.Count);

            //Decide what comes after this section once halfway through
            if (!isNextSectionDecided && lerpT > 0.5f) {
                // Past the halfway fraction, for example timer 5.1 of 10 s, the finish line or
                // bonus rings are built at the path end. The bonus point adds BonusStageHeight up
                // and BonusStageLeapDistance forward, the same offset AscentionRoutine carries the
                // ball.
                isNextSectionDecided = true;
                isFinalSplatInProgress = isFinalSegment;
                if (isFinalSegment) finishPlatform = RoadFactory.Instance.GenerateFinishLine(path.Evaluate(1));
                else {
                    var end = path.Evaluate(1);
                    var bonusPoint = end.position + end.up * GameManager.Instance.Settings.BonusStageHeight
                        + end.forward * GameManager.Instance.Settings.BonusStageLeapDistance;
                    RoadFactory.Instance.GenerateBonusRings(bonusPoint, end.rotation);
                }
            }

            // Each frame the ball's position, rotation and scale are copied from the evaluated
            // path point.
            var pathPoint = path.Evaluate(lerpT);
            transform.position = pathPoint.position + (Vector3)(transform.localToWorldMatrix * Offset);
            transform.rotation = pathPoint.rotation;
            transform.localScale = pathPoint.localScale;
            Physics.gravity = transform.up * -9.81f;

            yield return null;
        }

        GameManager.Instance.LevelUp();
    }

    IEnumerator BallReviveAnimationRoutine() {
        ballReviveParticle.Play();
        yield return new WaitForSeconds(1.5f);
    }
    bool isContinueUsed = false;
    /// <summary>
    /// Releases the WaitUntil in MovementRoutine; the flag is cleared there once it has been used.
    /// </summary>
    public void UseContinue() {
        isContinueUsed = true;
    }

    void DecideNextSection() {

    }

    public void LevelUp() {
        StartCoroutine(SegmentTransitionRoutine());
    }

    void PlayLongJumpSound() {
        SoundManager.PlaySound(AudioTypes.LongJump, 0.9f);
    }

    IEnumerator SegmentTransitionRoutine() {
        // The long-jump sound is delayed 0.35 s to match the leap animation.
        Invoke(nameof(PlayLongJumpSound), 0.35f);
        CirclePoolable.CurrentNote = 0;
        //Ascent to target platform height
        yield return AscentionRoutine();

        //Dive the player down to final level
        if(isFinalSplatInProgress) {
            // The finish branch ends on the platform; finishPlatform is set here because
            // isFinalSplatInProgress was true when GenerateFinishLine ran.
            yield return DescentionRoutine();
            finishPlatform.HasPlayerHit = true;
            GameManager.Instance.NextLevel();
        }
        //Generate route down to next level and descend the player along it
        else {
            yield return BonusRingsRoutine();
            // Otherwise the ball passes the bonus rings, then a new segment is generated from the
            // ball's current transform before it descends onto it.
            RoadFactory.Instance.SegmentStarted();

            RoadFactory.Instance.GenerateSegment(this.transform, isFinalSegment);
            yield return DescentionRoutine();
            GameManager.Instance.NextSegment();
            CirclePoolable.CurrentNote = 0;
        }
    }

    IEnumerator AscentionRoutine() {
        if (isFinalSplatInProgress) {
            isInFinalLeap = true;
        }
        else GameManager.Instance.PlaySpeedParticles();

        float timer = 0;
        // A 0.25 s squash-style leap animation plays before the ball moves.
        ballAnim.IsLeaping = true;
        ballAnim.LeapAnimT = 0;
        float leapAnimTime = 0.25f;

        while(timer < leapAnimTime) {
            timer += TimeManager.DeltaTime;
            ballAnim.LeapAnimT = Mathf.Lerp(0, 1, timer / leapAnimTime);
            yield return null;
        }
        timer = 0;
        ballAnim.IsLeaping = false;
        ballAnim.BounceAnimT = 0;
        float bonusStageHeight = GameManager.Instance.Settings.BonusStageHeight;
        var currentPoint = transform.position;
        float leapTime = GameManager.Instance.Settings.BonusAscentionTime;
        if (isFinalSplatInProgress) {
            // The final leap takes half the ascent time times FinalTargetDistanceScale. The camera
            // anchor is detached, keeping its world position, so it stops moving with the ball.
            leapTime *= 0.5f*GameManager.Instance.Settings.FinalTargetDistanceScale;
            cameraPoint.SetParent(null, true);
        }
        ballTrailParticle.Play();
        while (timer < leapTime) {
            if (isFinalSplatInProgress) {
                // Slows time from 1 to 0.15, reaching it at 80% of the leap; Mathf.Lerp clamps, so
                // it then holds at 0.15.
                Time.timeScale = Mathf.Lerp(1, 0.15f, timer / (leapTime * 0.8f));
            }
            timer += TimeManager.DeltaTime;
            float lerpT = timer / leapTime;
            if (!isFinalSplatInProgress) {
                HandleFog(1 - lerpT);
                // Height eases out while forward travel is linear, so at lerpT 1 the ball is
                // BonusStageHeight up and BonusStageLeapDistance forward. Fog goes from the
                // maximum to the minimum as it climbs.
                transform.position = currentPoint + Ease.EaseOutSine(Vector3.zero, transform.up * bonusStageHeight, lerpT) +
                    Vector3.Lerp(Vector3.zero, transform.forward * GameManager.Instance.Settings.BonusStageLeapDistance, lerpT);
            }
            else {
                // The final leap rises and advances by half the bonus values times
                // FinalTargetDistanceScale; the descent covers the other half of the forward
                // distance.
                transform.position = currentPoint + Ease.EaseOutSine(Vector3.zero, transform.up * bonusStageHeight*GameManager.Instance.Settings.FinalTargetDistanceScale*0.5f, lerpT) +
                Vector3.Lerp(Vector3.zero, transform.forward * GameManager.Instance.Settings.BonusStageLeapDistance * GameManager.Instance.Settings.FinalTargetDistanceScale*0.5f, lerpT);
            }
            

            yield return null;
        }
        if (!isFinalSplatInProgress) HandleFog(0);
        GameManager.Instance.StartBonusStage();
    }

    IEnumerator BonusRingsRoutine() {
        mainCam.IncreaseFOV();
        float bonusSpeed = GameManager.Instance.Settings.BonusStageMovementSpeed;
        //Pass through bonus rings
        while (isBonusInProgress) {
            // The ball moves straight ahead at a constant speed until something ends the bonus
            // stage, such as TriggerEntered hitting a bonus ring.
            transform.position += transform.forward * TimeManager.DeltaTime * bonusSpeed;
            yield return null;
        }
    }

    IEnumerator DescentionRoutine() {
        if (!isFinalSplatInProgress) mainCam.DecreaseFOV();

        Vector3 currentPoint = transform.position;
        float timer = 0;
        float dropTime = GameManager.Instance.Settings.BonusDescentionTime;
        // The final drop uses the same scaled half-time as the final ascent.
        if (isFinalSplatInProgress) dropTime *= GameManager.Instance.Settings.FinalTargetDistanceScale * 0.5f;

        while (timer < dropTime) {
            if (isFinalSplatInProgress) {
                // Restores time from 0.15 back to 1 by 80% of the drop, undoing the ascent's
                // slowdown.
                Time.timeScale = Mathf.Lerp(0.15f, 1f, timer / (dropTime * 0.8f));
            }
            timer += TimeManager.DeltaTime;
            float lerpT = timer / dropTime;
            if (isFinalSplatInProgress) {
                // Height eases in (accelerating fall) while forward travel is linear. For example,
                // with height 10, scale 2 and leap distance 8, the final jump rises 10, falls 10
                // and advances 8 in total.
                transform.position = currentPoint + Ease.EaseInSine(Vector3.zero, transform.up * -GameManager.Instance.Settings.BonusStageHeight * GameManager.Instance.Settings.FinalTargetDistanceScale * 0.5f, lerpT) +
                Vector3.Lerp(Vector3.zero, transform.forward * GameManager.Instance.Settings.BonusStageLeapDistance * GameManager.Instance.Settings.FinalTargetDistanceScale * 0.5f, timer / dropTime);
            }
            else {
                HandleFog(lerpT);
                transform.position = currentPoint + Ease.EaseInSine(Vector3.zero, transform.up * -GameManager.Instance.Settings.BonusStageHeight, lerpT) +
                Vector3.Lerp(Vector3.zero, transform.forward * GameManager.Instance.Settings.BonusStageDropDistance, timer / dropTime);
            }
            yield return null;
        }
        SoundManager.PlaySound(AudioTypes.Fall, 1f);
        ballTrailParticle.Stop();
        if (isFinalSplatInProgress) {
            // Snaps to the exact end offset so the landing point does not depend on the last
            // frame's timer overshooting. The splat and score then use that point.
            transform.position = currentPoint + transform.up * -GameManager.Instance.Settings.BonusStageHeight * GameManager.Instance.Settings.FinalTargetDistanceScale * 0.5f
            + transform.forward * GameManager.Instance.Settings.BonusStageLeapDistance * GameManager.Instance.Settings.FinalTargetDistanceScale * 0.5f;
            HandleSplat();
            DecidePoint();
        }
        else {
            transform.position = currentPoint + transform.up * -GameManager.Instance.Settings.BonusStageHeight +
            transform.forward * GameManager.Instance.Settings.BonusStageDropDistance;
            HandleFog(1);
        }
    }

    public void DecidePoint() {
        if(finishPlatform!=null) {
            // The score tier comes from the platform's distance for the side-control position: up
            // to 0.25 gives ×3, up to 0.5 gives ×2, otherwise ×1. For example, 0.3 gives ×2.
            float distance = finishPlatform.DecidePoint(ballSideControl.position);

            int multiplier = 1;
            if (distance <= 0.25f) multiplier = 3;
            else if (distance <= 0.5f) multiplier = 2;

            GameManager.Instance.LevelFinishMultiplier(multiplier);
        }
    }

    IEnumerator LevelUpRoutine(LevelUpPath path) {

        float timer = 0;
        ballAnim.IsLeaping = true;
        ballAnim.LeapAnimT = 0;
        float leapAnimTime = 0.25f;

        while (timer < leapAnimTime) {
            timer += TimeManager.DeltaTime;
            ballAnim.LeapAnimT = Mathf.Lerp(0, 1, timer / leapAnimTime);
            yield return null;
        }
        timer = 0;
        ballAnim.IsLeaping = false;
        ballAnim.BounceAnimT = 0;

        //Go through entire path
        float leapTimer = 0;
        // After the 0.25 s leap animation, the ball follows the level-up path.
        float leapTime = 0.5f;

        float levelUpTime = levelUpFinishTime(path.Path.PathPositionNodes.Count);
        while (timer < levelUpTime) {
            float collectableMultiplier = 1f;
            leapTimer += TimeManager.DeltaTime;

            //speed up when collecting nodes
            timer += TimeManager.DeltaTime * Mathf.Lerp(2, 1, leapTimer / leapTime) * collectableMultiplier;
            // The speed factor starts at 2 and drops linearly to 1 over leapTime (0.5 s); at 0.25
            // s it is 1.5, and afterwards the clamped lerp keeps it at 1.
            float lerpT = timer / levelUpTime;

            var p = path.Path.Evaluate(lerpT);
            transform.position = p.position + (Vector3)(transform.localToWorldMatrix * Offset);
            transform.rotation = p.rotation;
            transform.localScale = p.localScale;

            yield return null;
        }
        
        // Snaps to the path end because the last frame may stop short of or pass it. Cleanup waits
        // 1 s after NextLevel.
        var end = path.Path.Evaluate(1);
        transform.position = end.position + (Vector3)(transform.localToWorldMatrix * Offset);
        transform.rotation = end.rotation;
        transform.localScale = end.localScale;
        GameManager.Instance.NextLevel();
        yield return new WaitForSeconds(1);
        path.CleanUp();
    }

    void MoveAsideBall() {
        if (GameManager.Instance.IsGameStarted && !IsDead && !isInFinalLeap) {
            // Drag is measured in screen widths. On a 1080 px screen, a 540 px drag with SideForce
            // 10 moves 5 units before clamping.
            var frameMovement = InputManager.DragDelta.x / Screen.width * SideForce * Vector3.right;
            var movementPoint = ballSideControl.localPosition + frameMovement;
            movementPoint.x = Mathf.Clamp(movementPoint.x, -SideLimit, SideLimit);
            ballSideControl.localPosition = movementPoint;
        }
    }

    public void OnBallBounce() {
        // The splash sits 0.4 units below the side control along the ball's down axis, turned 90°
        // about x.
        ballSplashParticle.transform.position = ballSideControl.position + transform.up * -0.4f;
        ballSplashParticle.transform.rotation = ballSideControl.rotation * Quaternion.Euler(90, 0, 0);
        ballSplashParticle.Play();
        // Each ready flag is set only while its phase has started, so bounces before the start or
        // the continue do not count.
        if(GameManager.Instance.IsGameStarted && !isReadyToStart) {
            isReadyToStart = true;
        }
        if(GameManager.Instance.IsContinueStarted && !isReadyToContinue) {
            isReadyToContinue = true;
        }
    }

    public void HandleBallParticleColors() {
        var splashMain = ballSplashParticle.main;
        splashMain.startColor = BallColor;

        var dropMain = ballDropParticle.main;
        float hueDistortion = GameManager.Instance.Settings.BallSplashDropHueDistortionRate;
        // Two colors shifted in hue by ± the distortion rate, wrapped to 0–1. For example, a hue
        // of 0 with rate 0.05 gives 0.05 and 0.95.
        var hLeft = new ColorHSV(BallColor);
        hLeft.h = Mathf.Repeat(hLeft.h + hueDistortion, 1);
        var hRight = new ColorHSV(BallColor);
        hRight.h = Mathf.Repeat(hRight.h - hueDistortion, 1);

        // The gradient is fully opaque, with one hue shift at 0, the ball color at 0.5 and the
        // other shift at 1. RandomColor mode gives each particle a color picked from the gradient.
        Gradient g = new Gradient();
        g.alphaKeys = new GradientAlphaKey[] {new GradientAlphaKey(1,0) };
        g.colorKeys = new GradientColorKey[]
        {
            new GradientColorKey(BallColor, 0.5f),
            new GradientColorKey(hLeft, 0f),
            new GradientColorKey(hRight, 1f)
        };

        g.mode = GradientMode.Blend;
        var mg = new ParticleSystem.MinMaxGradient(g);

        mg.mode = ParticleSystemGradientMode.RandomColor;
        dropMain.startColor = mg;

        var trailMain = ballTrailSplashParticle.main;
        trailMain.startColor = mg;

        var perfectMain = perfectTextParticle.main;
        perfectMain.startColor = mg;

        perfectText.color = perfectPointText.color = BallColor;
        
        //final splash colors
        mg.mode = ParticleSystemGradientMode.RandomColor;
        var main = perfectSplashParticle.main;
        main.startColor = mg;

        var popMain = ballPopParticle.main;
        popMain.startColor = mg;

        var reviveMain = ballReviveParticle.main;
        reviveMain.startColor = mg;

        var revivepopMain = ballRevivalPopParticle.main;
        revivepopMain.startColor = mg;
    }

    public void PerfectParticleSplash(bool isBonus, bool isFinal) {
        if(isBonus) {
            if(isFinal) finalBonusRingParticle.Play();
            else bonusRingParticle.Play();
        }
        else perfectSplashParticle.Play();
    }

    /// <summary>
    /// An obstacle or ring kills the ball once, unless god mode is on; a ring hit is also broken
    /// and marked as missed. MovementRoutine reads IsDead on its next frame.
    /// </summary>
    public void TriggerEntered(Collider other) {
        if(other.gameObject.tag == "Obstacle" || other.gameObject.tag == "Ring") {
            if (!GameManager.Instance.IsGodMode && !IsDead) {
                if(other.gameObject.tag=="Ring") {
                    var circle = other.GetComponent<CircleRingHandler>().Circle;
                    circle.BreakRing();
                    circle.CircleChangeMatToMissed();
                    circle.RingFall();

                }
                IsDead = true;

                GameManager.Instance.GameOver();
                ballPopParticle.Play();
                ballAnim.BallPop();
                SoundManager.PlaySound(AudioTypes.TargetSplat, 1);
                GarnoNo.Haptic.RubyHapticManager.Haptic(GarnoNo.Haptic.HapticTypes.Failure, false);
                ReklamScript.InsterstitialGoster();
            }
        }
        // Touching a bonus ring during the bonus stage ends it with a false result and fails every
        // bonus ring, which stops BonusRingsRoutine.
        if(other.tag=="BonusRing") {
            if(GameManager.Instance.IsBonusInProgress) {

                GameManager.Instance.EndBonusStage(false);
                
                var rings = RoadFactory.Instance.GetBonusRings();
                foreach (var item in rings) {
                    item.BreakRing();
                    item.RingFall();
                    item.ChangeMaterialFail();
                }

                SoundManager.PlaySound(AudioTypes.Break, 1);
            }
        }
    }

    public float BallXPos => ballSideControl.localPosition.x;
    /// <summary>
    /// Particle colors are not changed here; HandleBallParticleColors reads BallColor, so it must
    /// run after this to match.
    /// </summary>
    public void ChangeBallColor(Color color) {
        
        ballAnim.ChangeColor(color);
        this.BallColor = color;
    }

    /// <summary>
    /// Hides the ball mesh and plays a splat tinted with the current ball color.
    /// </summary>
    void HandleSplat() {
        isBallSplat = true;
        finalSplat.SetColor(BallColor);
        finalSplat.PlaySplat();
        ballMeshRenderer.enabled = false;
        ballPopParticle.Play();
        SoundManager.PlaySound(AudioTypes.TargetSplat, 1);
    }

    /// <summary>
    /// t 0 gives the minimum fog and t 1 the maximum, with the end always FogStartEndDistance past
    /// the start. For example, min 20, max 60 and distance 30 at t 0.5 give start 40 and end 70.
    /// </summary>
    void HandleFog(float t) {
        float minFogStart = GameManager.Instance.Settings.MinimumFog;
        float minFogEnd = minFogStart + GameManager.Instance.Settings.FogStartEndDistance;
        float maxFogStart = GameManager.Instance.Settings.MaximumFog;
        float maxFogEnd = maxFogStart + GameManager.Instance.Settings.FogStartEndDistance;

        RenderSettings.fogStartDistance = Mathf.Lerp(minFogStart, maxFogStart, t);
        RenderSettings.fogEndDistance = Mathf.Lerp(minFogEnd, maxFogEnd, t);
    }
}
