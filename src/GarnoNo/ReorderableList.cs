using System;
using System.Collections.Generic;

namespace GarnoNo {
	/// <summary>
	/// A serializable list that the inspector draws as a reorderable list. Closed subclasses such
	/// as ReorderableLevelSetup make it serializable. GetEnumerator lets foreach walk it directly.
	/// </summary>
	[Serializable]
	public class ReorderableList<T> {

		public List<T> List = new List<T>();

		public T this[int index] {
			get { return List[index]; }
			set { List[index] = value; }
		}

		public List<T>.Enumerator GetEnumerator() {
			return List.GetEnumerator();
		}
	}
}
