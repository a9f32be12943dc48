using UnityEngine;

public class BackgroundScaler : MonoBehaviour
{
	void Start ()
	{
		fitImageSizeToScreen();
	}
	
	void fitImageSizeToScreen(){
		//camera height*2
		float cameraHeight = Camera.main.orthographicSize * 2;
		// Width follows the screen aspect ratio, e.g. orthographicSize 5 on a 1920x1080 screen
		// gives height 10 and width about 17.8.
		float cameraWidth = cameraHeight * Screen.width / Screen.height;
		
		//scale needed to fit each side of the image to the camera view
		float scaleX = cameraWidth / gameObject.GetComponent<Renderer>().bounds.size.x;
		float scaleY = cameraHeight / gameObject.GetComponent<Renderer>().bounds.size.y;
		
		//use whichever value is bigger so the image covers the whole view (may be cropped)
		Vector3 scale;
		if (scaleX > scaleY) {
			scale = new Vector3(scaleX, scaleX, 1f);
		} else {
			scale = new Vector3(scaleY, scaleY, 1f);
		}
		
		gameObject.GetComponent<Transform>().localScale = scale;
	}
}
