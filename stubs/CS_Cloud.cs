// Stand-in for CS_Cloud, the cloud component of the cloud asset that the menu uses: only its tint.
using UnityEngine;

public class CS_Cloud : MonoBehaviour {
	public Color Tint;
}
