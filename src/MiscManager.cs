/*
 * Shows an optional frame-rate counter and wraps Unity logging so messages are written only in
 * development builds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiscManager : MonoBehaviour {

	private int frameCount = 0;
	private float dt = 0f;
	private float updateRate = 4f;
	private float fps;
	public Text fpsLabel;
	public bool isFPS = false;

	void Update(){
		if (isFPS) {
			frameCount++;
			dt += Time.deltaTime;
			// With updateRate 4 the label refreshes about every 0.25 s, and subtracting the
			// interval keeps leftover time: dt 0.27 becomes 0.02.
			if (dt > 1f / updateRate) {
				fps = frameCount / dt;
				frameCount = 0;
				dt -= 1f / updateRate;
				fpsLabel.text = "FPS: " + fps.ToString ("F2");
			}
		}
	}

	public static void DebugLog(object obj, eLogType type = eLogType.TYPE_DEFAULT){
		if (Debug.isDebugBuild) {
			switch(type){
			case eLogType.TYPE_WARNING:
				Debug.LogWarning (obj);
				break;
			case eLogType.TYPE_ERROR:
				Debug.LogError (obj);
				break;
			default:
				Debug.Log (obj);
				break;
			}
		}
	}
}
