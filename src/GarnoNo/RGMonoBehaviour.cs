/*
 * Base class giving subclasses cached access to common sibling components and named scale tweens.
 * Each property calls GetComponent on first use and keeps the result; a missing component reads as
 * null and is looked up again on every later access. ScaleIn and ScaleOut run iTween scale tweens
 * under fixed names, and each stops the other by name so the two never drive the scale at once.
 * Their easing comes from two protected fields that subclasses set; left unset, they hold the
 * enum's zero value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo {
	public class RGMonoBehaviour : MonoBehaviour {

		#region GetComponent Properties
		private Rigidbody2D  		_rigidbody2d;
		private Rigidbody  			_rigidbody;
		private SpriteRenderer		_spriteRenderer;
		private MeshRenderer  		_meshRenderer;
		private MeshFilter			_meshFilter;
		private TrailRenderer		_trailRenderer;
		private ParticleSystem		_particleSystem;
		private Animator  	    	_animator;
		private Image				_image;
		private RectTransform		_rectTransform;

		/// <summary>
		/// Because the cache test is a null check, and Unity compares a destroyed component as
		/// equal to null, a destroyed component is looked up again.
		/// </summary>
		protected Rigidbody2D rigidbody2d { 
			get { 
				if (_rigidbody2d == null) _rigidbody2d = GetComponent<Rigidbody2D>();
				return _rigidbody2d; } 
		}
		protected Rigidbody rigidbody { 
			get { 
				if (_rigidbody == null) _rigidbody = GetComponent<Rigidbody>();
				return _rigidbody; } 
		}
		protected SpriteRenderer spriteRenderer { 
			get { 
				if (_spriteRenderer == null) _spriteRenderer = GetComponent<SpriteRenderer>();
				return _spriteRenderer; } 
		}
		protected MeshRenderer meshRenderer { 
			get { 
				if (_meshRenderer == null) _meshRenderer = GetComponent<MeshRenderer>();
				return _meshRenderer; } 
		}
		protected MeshFilter meshFilter { 
			get { 
				if (_meshFilter == null) _meshFilter = GetComponent<MeshFilter>();
				return _meshFilter; } 
		}
		protected TrailRenderer trailRenderer { 
			get { 
				if (_trailRenderer == null) _trailRenderer = GetComponent<TrailRenderer>();
				return _trailRenderer; } 
		}
		protected ParticleSystem particleSystem { 
			get { 
				if (_particleSystem == null) _particleSystem = GetComponent<ParticleSystem>();
				return _particleSystem; } 
		}
		protected Animator animator { 
			get { 
				if (_animator == null) _animator = GetComponent<Animator>();
				return _animator; } 
		}
		protected Image image { 
			get { 
				if (_image == null) _image = GetComponent<Image>();
				return _image; } 
		}
		/// <summary>
		/// The only public getter; the rest are visible to subclasses alone.
		/// </summary>
		public RectTransform rectTransform { 
			get { 
				if (_rectTransform == null) _rectTransform = GetComponent<RectTransform>();
				return _rectTransform; } 
		}

		#endregion

		/// <summary>
		/// Easing used by ScaleIn and ScaleOut respectively.
		/// </summary>
		protected iTween.EaseType scaleInEase, scaleOutEase;

		#region Public Methods

		/// <summary>
		/// Scales back to full size (1, 1, 1).
		/// </summary>
		public void ScaleIn(float time) {
			ScaleIn(time, Vector3.one);
		}

		public void ScaleIn(float time, Vector3 scale) {
			// Stopping the opposite tween first stops a half-finished scale-out from fighting this
			// one.
			iTween.StopByName(gameObject, "ScaleOut");
			iTween.ScaleTo(gameObject, iTween.Hash("name", "ScaleIn"
				,"scale", scale
				,"time", time
				,"easetype", scaleInEase
				));
		}

		/// <summary>
		/// Scales to zero with scaleOutEase, first cancelling any running ScaleIn.
		/// </summary>
		public void ScaleOut(float time) {
			iTween.StopByName(gameObject, "ScaleIn");
			iTween.ScaleTo(gameObject, iTween.Hash("name", "ScaleOut"
				,"scale", Vector3.zero
				,"time", time
				,"easetype", scaleOutEase
				));
		}

		#endregion
	}
}
