/*
 * Controls a pooled ring the ball passes through: a torus, a sphere marker, and shatter pieces
 * whose renderers stay hidden until the ring breaks. Init and CleanUp reset scale, visibility and
 * materials for reuse. RingPassed and BreakRing hide the torus after one second, BreakRing
 * scatters the pieces toward random targets, and RingFall drops them for two seconds. StartMoving
 * slides the ring sideways through CircleRingHandler, and a static note counter raises the pass
 * sound's pitch with each ring passed.
 */
using UnityEngine;
using System.Collections;
using GarnoNo;
using System.Collections.Generic;

public class CirclePoolable : PoolableObject {

	[SerializeField]
	private PerfectPoints sphere;

	[SerializeField]
	private Material perfCircleMat;

    [SerializeField]
    private Material missedCircleMat;

    [SerializeField]
    private MeshRenderer torusRenderer;

    [SerializeField]
    private Material circleMat;

    [SerializeField]
    private MeshRenderer sphereRenderer;

    [SerializeField]
    private CircleRingHandler circleRingHandler;

	public GameObject Torus;

    public CircleRingHandler CircleRingHandler
    {
        get { return circleRingHandler; }
    }

    [SerializeField]
    private MeshRenderer[] pieces;

	[SerializeField]
	private MeshRenderer[] renderers;

	private Vector3[] shatteredPieceTargetPositions;

    private float bnsRngShatterAmount { get { return GameManager.Instance.Settings.BnsRngShatterAmount; } }


    /// <summary>
    /// Shared by all rings: the index into MajorScalePitches for the next pass sound.
    /// </summary>
    public static int CurrentNote = 0;
    public static float[] MajorScalePitches = new float[] {  0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1f, 1.1f, 1.2f, 1.3f, 1.4f };



	void Awake()
	{
		// BreakRing indexes pieces, renderers and this array with the same i, so renderers needs
		// at least as many entries as pieces.
		shatteredPieceTargetPositions = new Vector3[pieces.Length];
	}



	public override void Init()
	{
		transform.localScale = Vector3.one;
		Torus.transform.localScale = Vector3.one;

		torusRenderer.enabled = true;

		foreach (var p in pieces)
		{
			// Pieces go back to their local origin because BreakRing and RingFall moved them.
			p.transform.localPosition = Vector3.zero;
		}

		foreach (var r in renderers)
		{
			r.enabled = false;
		}

		sphere.gameObject.SetActive (true);
        sphereRenderer.sharedMaterial = perfCircleMat;
        StopCoroutine("TurnOffShadows");
        torusRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
    }

	public override void CleanUp()
	{
		sphere.transform.GetChild(0).gameObject.SetActive(false);
		Torus.SetActive(true);
        transform.localScale = Vector3.one;
        Torus.transform.localScale = Vector3.one;
        torusRenderer.sharedMaterial = circleMat;
        // Stops any pending TurnOffTorus, the endless movement loop, and break or fall routines,
        // so a reused ring is not hidden or moved by its previous use.
        StopAllCoroutines();
    }

    public bool IsSphereActive()
    {
        return sphere.gameObject.activeSelf;
    }

	public void EnableStarEffect()
	{
		sphere.transform.GetChild (0).gameObject.SetActive (true);
	}

    public void CircleTween()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("name", "CircleTween", "scale", transform.localScale*1.3f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.25f));
    }

    public void CircleChangeMat()
    {
        torusRenderer.sharedMaterial = perfCircleMat;
    }

    public void CircleChangeMatToMissed()
    {
        for (int i = 0; i < pieces.Length; i++)
        {
            renderers[i].sharedMaterial = missedCircleMat;

        }
    }

    public void RingPassed()
    {
        StartCoroutine(TurnOffTorus()); 
    }

    public static void PlayRingPassedSound()
    {

        // Pitch is 1 plus the table entry, so the third pass plays at 1.2; after 15 passes the
        // pitch stays at 2.4.
        SoundManager.PlaySound (AudioTypes.RingPass,1+ MajorScalePitches[CurrentNote]);
        CurrentNote++;
        if (CurrentNote == MajorScalePitches.Length)
        {
            CurrentNote = MajorScalePitches.Length-1;
        }
    }

    IEnumerator TurnOffTorus()
    {
        yield return new WaitForSeconds(1f);
        Torus.SetActive(false);
    }

    public void StartMoving()
    {
		StartCoroutine(MovementRoutine());
    }

	IEnumerator MovementRoutine()
	{
        yield return new WaitForSeconds(0.1f);

        // One sweep lasts a random time between 5 and the level's RingMovementSpeed value.
        float time = UnityEngine.Random.Range(5, GameDifficultyHandler.RingMovementSpeed(GameManager.Instance.CurrentLevelNumber));


		// The timer starts at the ring's current position fraction so the ring does not jump, and
		// the starting direction is random.
		float timer = Mathf.Lerp(0, time, circleRingHandler.PosT);
        int direction = UnityEngine.Random.value >= 0.5f ? -1 : 1;

        while (true)
		{
			timer +=  TimeManager.DeltaTime * direction;

            // The timer bounces between 0 and time, reversing at each end, and its fraction sets
            // the ring's x position; the loop never ends by itself.
            if (timer < 0)
			{
                timer = 0;
                direction = 1;
			}

            
            if (timer > time)
            {
                timer = time;
                direction = -1;
            }

            circleRingHandler.SetPosT(Mathf.InverseLerp(0, time, timer));

			yield return null;
		}
	}

	public void BreakRing()
	{
		torusRenderer.enabled = false;
        for (int i = 0; i < pieces.Length; i++)
		{
            // Each target lies within a sphere of radius 3 times BnsRngShatterAmount around its
            // piece.
            shatteredPieceTargetPositions[i] = pieces[i].transform.position + UnityEngine.Random.insideUnitSphere * bnsRngShatterAmount * 3f;
			renderers[i].enabled = true;
		}

		StartCoroutine(RingBreakRoutine());
		StartCoroutine(TurnOffTorus());
	}

	public void RingFall()
	{
		StartCoroutine(RingFallRoutine());
	}

	IEnumerator RingFallRoutine()
	{
		float gravity = 0.007f;
		float velocity = 0f;

		float animTime = 2f;

		while (animTime > 0)
		{
			animTime -= Time.deltaTime;
			// Velocity grows by 0.007 every frame, so after 60 frames the pieces move 0.42 units
			// per frame.
			velocity += gravity;

			foreach(var p in pieces)
			{
				p.transform.Translate(0, -velocity, 0);
			}

			yield return null;
		}
	}

	IEnumerator RingBreakRoutine()
	{
        float animTime = 0.2f;
		float t = 0;
		float animSpeed = 1.2f;

		while (animTime > 0)
		{
            animTime -= Time.deltaTime;
			t += Time.deltaTime;
			for (int i = 0; i < pieces.Length; i++)
			{
				// Easing restarts each frame from the piece's current position, so the motion
				// compounds toward the target over the 0.2 seconds.
				pieces[i].transform.position = Ease.EaseOutSine(pieces[i].transform.position, shatteredPieceTargetPositions[i], t * animSpeed);
			}
		

			yield return null;
		}

		yield return null;
	}
}
