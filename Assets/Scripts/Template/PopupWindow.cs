/*
 * Handles the two buttons of a popup that appears once two rigidbodies both have angular drag 10.
 * Child 0 puts their drag back to 0.7 and hides the popup. Child 3 resets ScrollView's selection
 * statics and returns to scene 0. The popup starts hidden and plays its sound on each enable when
 * sound is on.
 */
using UnityEngine;

public class PopupWindow : MonoBehaviour
{
    public GameObject gameobject1;
    public GameObject gameobject2;
    public static bool oneAgain;

    MyTouch touch;
    // Use this for initialization
    void Start()
    {
        // Deactivating the whole tree stops Update until another object activates it again.
        gameObject.SetActiveRecursively(false);
        touch = new MyTouch();
        transform.GetChild(0).guiTexture.enabled = false;
        transform.GetChild(3).guiTexture.enabled = false;
        transform.GetChild(2).guiTexture.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        touch.getMousePos();
        // An angular drag of exactly 10 on both bodies arms the buttons; setting it to 0.7 on a
        // tap disarms them again.
        if (gameobject1.transform.GetComponent<Rigidbody>().angularDrag == 10 && gameobject2.transform.GetComponent<Rigidbody>().angularDrag == 10)
        {
            if (touch.mousePhase == TouchPhase.Ended && transform.GetChild(0).guiTexture.HitTest(touch.mousePos1))
            {
                gameobject1.transform.GetComponent<Rigidbody>().angularDrag = 0.7f;
                gameobject2.transform.GetComponent<Rigidbody>().angularDrag = 0.7f;
                oneAgain = true;
                ContrlScript.rotation = false;
                gameObject.SetActiveRecursively(false);
            }
            else if (touch.mousePhase == TouchPhase.Ended && transform.GetChild(3).guiTexture.HitTest(touch.mousePos1))
            {
                gameObject.SetActiveRecursively(false);
                oneAgain = false;
                ScrollView.Rendering = false;
                ScrollView.selectDefine = false;
                ScrollView.create = false;
                ScrollView.Template_index = -1;
                ContrlScript.rotation = false;
                Application.LoadLevel(0);
            }
        }
    }

    void OnEnable()
    {
        if (SetScenesScript.is_Sound_on)
            transform.GetComponent<AudioSource>().audio.Play();
    }
}
