using UnityEngine;

namespace Assets.Scripts.Select {
	/// <summary>
	/// The level chosen in the Select scene, from 0; levels 0 to NUMB_LEVEL - 1 exist.
	/// </summary>
	public class SelectController : MonoBehaviour {
		public static int levelSelect;
		public static readonly int NUMB_LEVEL = 48;
	}
}
