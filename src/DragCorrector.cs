using UnityEngine;
using UnityEngine.EventSystems;

public class DragCorrector : MonoBehaviour {
	public int dragTH;
	public int baseTH = 6;
	public int basePPI = 210;
	
	// Use this for initialization
	void Start () {
		EventSystem MyEventSystem;
		// Integer maths: at 420 dpi, 6 * 420 / 210 = 12 px. An unknown dpi (0) counts as basePPI.
		dragTH = baseTH * (Screen.dpi > 0 ? (int)Screen.dpi : basePPI) / basePPI;
		MyEventSystem = GetComponent<UnityEngine.EventSystems.EventSystem>();
		if (MyEventSystem)
			MyEventSystem.pixelDragThreshold = dragTH;
	}
}
