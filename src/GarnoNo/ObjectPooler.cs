using System.Collections.Generic;
using UnityEngine;

namespace GarnoNo {
	/// <summary>
	/// Keeps every pooled instance made from Prefabs. GetPooledObject reuses an inactive instance
	/// of the asked type, or instantiates its prefab under the pooler when none is free.
	/// </summary>
	public class ObjectPooler : MonoSingleton<ObjectPooler> {

		public List<PoolableObject> Prefabs = new List<PoolableObject>();

		private List<PoolableObject> pooledObjects = new List<PoolableObject>();

		/// <summary>
		/// An empty tag matches any object of type T. The object comes back active, after Init.
		/// </summary>
		public T GetPooledObject<T>(string tag = "") where T : PoolableObject {
			// Pooled objects destroyed with a parent are dropped.
			pooledObjects.RemoveAll(item => item == null);

			T pooled = null;
			foreach (PoolableObject item in pooledObjects) {
				if (item is T && !item.gameObject.activeSelf && IsTagMatch(item, tag)) {
					pooled = (T)item;
					break;
				}
			}

			if (pooled == null) {
				foreach (PoolableObject prefab in Prefabs) {
					if (prefab is T && IsTagMatch(prefab, tag)) {
						pooled = Instantiate((T)prefab, transform);
						pooledObjects.Add(pooled);
						break;
					}
				}
			}

			if (pooled == null) {
				Debug.LogError("ObjectPooler: no prefab for " + typeof(T).Name + " " + tag);
				return null;
			}

			pooled.gameObject.SetActive(true);
			pooled.Init();
			return pooled;
		}

		bool IsTagMatch(PoolableObject item, string tag) {
			return string.IsNullOrEmpty(tag) || item.CompareTag(tag);
		}
	}
}
