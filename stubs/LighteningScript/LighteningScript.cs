// Stand-in for the LighteningScript effect: Play starts the bolt on this object and it stays on until the object goes (nothing draws it).
using UnityEngine;

public class LighteningScript : MonoBehaviour
{
	public bool isPlaying { get; private set; }

	public void Play() { isPlaying = true; }

	void OnDisable() { isPlaying = false; }
}
