// Stand-in for the minimap package's item: LevelManager1 only enables it.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour {
}
