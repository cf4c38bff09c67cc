// Stand-in for Camera Filter Pack's Distortion_Dream2 image filter: a plain component holding the
// values the scripts set (nothing renders here).
using UnityEngine;

public class CameraFilterPack_Distortion_Dream2 : MonoBehaviour
{
	public float Distortion;
	public float Length;
}
