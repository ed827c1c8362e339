// Stand-ins for the virtual d-pad (VCDPadWithButtons) and SmoothMoves bone animation: the d-pad's
// two held directions, and the animation clip that plays.
using UnityEngine;

public class VCDPadWithButtons : MonoBehaviour
{
	public bool Left;
	public bool Right;
}

namespace SmoothMoves
{
	public class BoneAnimation : MonoBehaviour
	{
		public string clip;

		public void Play(string clipName) { clip = clipName; }
	}
}
