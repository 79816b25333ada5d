/*
 * Chooses a landscape 1920x1080 or portrait 1080x1920 canvas reference resolution from the
 * screen's shape; a square screen counts as landscape.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrosspromoResolutionAdapter : MonoBehaviour {

	public CanvasScaler canvasScaler;

	private void Awake(){
		if (Screen.width >= Screen.height){
			canvasScaler.referenceResolution = new Vector2(1920,1080);
		}
		if (Screen.height > Screen.width){
			canvasScaler.referenceResolution = new Vector2(1080,1920);
		}
	}
}
