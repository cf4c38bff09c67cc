// Stand-in for Camera Filter Pack's Distortion_Wave_Horizontal image filter: a plain component
// holding the value the scripts set (nothing renders here).
using UnityEngine;

public class CameraFilterPack_Distortion_Wave_Horizontal : MonoBehaviour
{
	public float Length;
}
