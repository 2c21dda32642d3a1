using System.Collections;
using GarnoNo;
using UnityEngine;

/// <summary>
/// A pooled bonus ring. The ball collects it through its sphere (LevelUpSphere); touching the ring
/// itself (BonusRingHandler, tagged "BonusRing") breaks every bonus ring.
/// </summary>
public class LevelUpRingPoolable : PoolableObject
{
	[SerializeField]
	private LevelUpSphere sphere;

	[SerializeField]
	private MeshRenderer torusRenderer;

	[SerializeField]
	private Material ringMat;

	[SerializeField]
	private Material successMat;

	[SerializeField]
	private Material failMat;

	/// <summary>
	/// The pieces shown in place of the torus when the ring breaks.
	/// </summary>
	[SerializeField]
	private MeshRenderer[] pieces;

	private Vector3[] pieceStartPositions;

	public bool IsFinalRing { get; set; }

	private GameSettings settings { get { return GameManager.Instance.Settings; } }

	void Awake()
	{
		pieceStartPositions = new Vector3[pieces.Length];
		for (int i = 0; i < pieces.Length; i++)
		{
			pieceStartPositions[i] = pieces[i].transform.localPosition;
		}
	}

	public override void Init()
	{
		IsFinalRing = false;
		transform.localScale = Vector3.one;
		torusRenderer.enabled = true;
		torusRenderer.sharedMaterial = ringMat;

		for (int i = 0; i < pieces.Length; i++)
		{
			pieces[i].transform.localPosition = pieceStartPositions[i];
			pieces[i].sharedMaterial = ringMat;
			pieces[i].enabled = false;
		}

		sphere.gameObject.SetActive(true);
	}

	public override void CleanUp()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// Scales the ring in from nothing after delay seconds.
	/// </summary>
	public void Initialize(float delay)
	{
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "delay", delay, "easetype", iTween.EaseType.easeOutBack));
	}

	public bool IsSphereActive()
	{
		return sphere.gameObject.activeSelf;
	}

	public void OnBonusRingCollected()
	{
		StartCoroutine(CollectRoutine());
	}

	/// <summary>
	/// The game slows to BnsRngScaleTimeScale while the ring swells by BnsRngScaleAmountPerFrame each
	/// frame for BnsRngScaleAnimTime real seconds, then runs at normal speed again.
	/// </summary>
	IEnumerator CollectRoutine()
	{
		Time.timeScale = settings.BnsRngScaleTimeScale;
		float animTime = settings.BnsRngScaleAnimTime;

		while (animTime > 0)
		{
			animTime -= Time.unscaledDeltaTime;
			transform.localScale *= settings.BnsRngScaleAmountPerFrame;
			yield return null;
		}

		Time.timeScale = 1f;
	}

	public void ChangeMaterialSuccess()
	{
		ChangeMaterial(successMat);
	}

	public void ChangeMaterialFail()
	{
		ChangeMaterial(failMat);
	}

	void ChangeMaterial(Material mat)
	{
		torusRenderer.sharedMaterial = mat;
		foreach (var p in pieces)
		{
			p.sharedMaterial = mat;
		}
	}

	/// <summary>
	/// Swaps the torus for its pieces, which fly apart by up to BnsRngShatterAmount over
	/// BnsRngShatterAnimTime. A broken ring can no longer be collected.
	/// </summary>
	public void BreakRing()
	{
		torusRenderer.enabled = false;
		sphere.gameObject.SetActive(false);
		Vector3[] targets = new Vector3[pieces.Length];

		for (int i = 0; i < pieces.Length; i++)
		{
			pieces[i].enabled = true;
			targets[i] = pieces[i].transform.localPosition + Random.insideUnitSphere * settings.BnsRngShatterAmount;
		}

		StartCoroutine(RingBreakRoutine(targets));
	}

	IEnumerator RingBreakRoutine(Vector3[] targets)
	{
		Vector3[] starts = new Vector3[pieces.Length];
		for (int i = 0; i < pieces.Length; i++)
		{
			starts[i] = pieces[i].transform.localPosition;
		}

		float animTime = settings.BnsRngShatterAnimTime;
		float timer = 0;

		while (timer < animTime)
		{
			timer += TimeManager.DeltaTime;
			for (int i = 0; i < pieces.Length; i++)
			{
				pieces[i].transform.localPosition = Ease.EaseOutSine(starts[i], targets[i], Mathf.Clamp01(timer / animTime));
			}
			yield return null;
		}
	}

	/// <summary>
	/// The whole ring falls under Physics.gravity for BnsRngShatterAnimTime. The pieces shatter in
	/// local space, so both run together.
	/// </summary>
	public void RingFall()
	{
		StartCoroutine(RingFallRoutine());
	}

	IEnumerator RingFallRoutine()
	{
		Vector3 velocity = Vector3.zero;
		float animTime = settings.BnsRngShatterAnimTime;

		while (animTime > 0)
		{
			animTime -= TimeManager.DeltaTime;
			velocity += Physics.gravity * TimeManager.DeltaTime;
			transform.position += velocity * TimeManager.DeltaTime;
			yield return null;
		}
	}
}
