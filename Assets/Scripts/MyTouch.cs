/*
 * Reduces touch and mouse input to one pointer position and a TouchPhase, so callers such as
 * ContrlScript test taps the same way on every platform. getMousePos must be called each frame
 * before the fields are read.
 */
using UnityEngine;

public class MyTouch : MonoBehaviour {
    public Vector3 mousePos1OnDown;
    public Vector3 mousePos1;
    public Vector3 mousePos2;
    public TouchPhase mousePhase;
    public TouchPhase mousePhase2;
    public int touchCount;
 
    private Vector3 screenSpace;// screen position for object
    private Vector3 offset;// distance between object position and mousepos
	public enum TouchDir{NO,UP,DOWN,LEFT,RIGHT}
	public TouchDir dir;
	public int action;
	
    
    /// <summary>
    /// Each call starts from touchCount 0 and phase Stationary, so Stationary means no new input,
    /// while mousePos1 keeps its last value. On phones the first touch fills mousePos1 and a second
    /// touch fills mousePos2.
    /// </summary>
    public void getMousePos() {
        touchCount = 0;
        mousePhase = TouchPhase.Stationary;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            touchCount = Input.touchCount;
            if (touchCount == 1) {
                mousePos1 = Input.touches[0].position;
                mousePhase = Input.touches[0].phase;
            }
             else if (touchCount > 1) {
                mousePos1 = Input.touches[0].position;
                mousePhase = Input.touches[0].phase;
                mousePos2 = Input.touches[1].position;
                mousePhase2 = Input.touches[1].phase;
            }
        } else {
			  // On desktop the left button gives Began on press and Moved while held. Release is
			  // checked separately and sets Ended with the release position.
			  if (Input.GetMouseButtonDown(0)) {
                mousePos1 = Input.mousePosition;
                mousePhase = TouchPhase.Began; 
                touchCount = 1;
            } else if (Input.GetMouseButton(0)) {
                mousePos1 = Input.mousePosition;
                mousePhase = TouchPhase.Moved;
                touchCount = 1;
			 } 
	  
			 if (Input.GetMouseButtonUp(0))
			{
				 mousePos1 =  Input.mousePosition;
				 mousePhase = TouchPhase.Ended; 
				 touchCount =1; 
			 }  
        }
    }
void Start() {
		dir=TouchDir.NO;
		action=0;
}

// Update is called once per frame
void Update () {
 
}
}
