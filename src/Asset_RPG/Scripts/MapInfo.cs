/*
 * Holds a serialized list of Warp components for a map.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapInfo : MonoBehaviour {
	public List<Warp> warps;
}
