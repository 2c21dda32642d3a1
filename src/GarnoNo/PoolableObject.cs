namespace GarnoNo {
	/// <summary>
	/// An object that ObjectPooler hands out and takes back. Init runs each time it is taken from
	/// the pool, CleanUp each time it is handed back.
	/// </summary>
	public abstract class PoolableObject : RGMonoBehaviour {

		public abstract void Init();

		public abstract void CleanUp();

		/// <summary>
		/// Hands the object back: an inactive pooled object is free for the next GetPooledObject.
		/// It keeps its parent, so callers that parent it elsewhere move it under the pooler first.
		/// </summary>
		public void Deactivate() {
			CleanUp();
			gameObject.SetActive(false);
		}
	}
}
