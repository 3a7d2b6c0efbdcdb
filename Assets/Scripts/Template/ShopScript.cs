/*
 * Runs the shop screen. It localises the title and reload label from ScrollView.English, scrolls a
 * vertical list while a finger drags over the scroll view's first child, and passes reload and buy
 * taps to Store together with this game object. The callbacks below take the result. A completed
 * purchase of the one known product id, or a finished restore, sets DeleteAD to 1 and returns to
 * SelectModol; a cancel or failure only hides the wait indicator.
 */
using UnityEngine;

public class ShopScript : MonoBehaviour
{
    public GUITexture back;
    public GUITexture scrollview;
    public GUITexture title;
    public Texture texture_en;
    public GUIText leavingsNmber;
    public GUITexture reloadTexture;
    public GUITexture waitMonent;
    public GameObject list;
    public AudioSource audio;
    private float moveDist;
    MyTouch touch;
    private int gemNumber;
	
	// Use this for initialization
	void Start ()
    {
        touch = new MyTouch();
        waitMonent.enabled = false;
        if (ScrollView.English)
        {
            title.GetComponent<GUITexture>().texture = texture_en;
            reloadTexture.transform.GetChild(0).guiText.text="reload";
            reloadTexture.transform.GetChild(0).localPosition = new Vector3(-0.4f, reloadTexture.transform.GetChild(0).localPosition.y, reloadTexture.transform.GetChild(0).localPosition.z);
        }
	}
	


	// Update is called once per frame
	void Update ()
    {
        touch.getMousePos();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        if (touch.touchCount == 1)
        {
            if (touch.mousePhase == TouchPhase.Ended && back.HitTest(touch.mousePos1))
            {
                if (SetScenesScript.is_Sound_on)
                {
                    audio.Play();
                }
                Application.LoadLevel("SelectModol");
            }
            else if (touch.mousePhase == TouchPhase.Began && scrollview.transform.GetChild(0).guiTexture.HitTest(touch.mousePos1))
            {
                // Remembers the y where the drag began; each Moved frame compares against this
                // value, not against the previous frame.
                moveDist = touch.mousePos1.y;
            }
            else if (touch.mousePhase == TouchPhase.Moved && scrollview.transform.GetChild(0).guiTexture.HitTest(touch.mousePos1))
            {
                // Each Moved frame shifts the content 0.02 down or up, kept within a world y of
                // 0.221 to 0.769. Moving down also stops once the last list item's local y is -0.1
                // or higher.
                if (touch.mousePos1.y < moveDist)
                {
                    //只允许在此范围内上下浮动
                    if (scrollview.transform.GetChild(0).transform.position.y >= 0.221f)
                    {
                        //后一个移动出屏幕时停止移动
                        if (list.transform.GetChild(list.transform.childCount - 1).localPosition.y < -0.1f)
                        {
                            scrollview.transform.GetChild(0).transform.localPosition += new Vector3(0, -0.02f, 0);
                        }
                    }
                }
                else
                {
                    if (scrollview.transform.GetChild(0).transform.position.y <= 0.769f)
                    {
                        scrollview.transform.GetChild(0).transform.localPosition += new Vector3(0, 0.02f, 0);
                    }
                }
            }
            else if (touch.mousePhase == TouchPhase.Ended && reloadTexture.HitTest(touch.mousePos1))
            {
                Store.Restore(gameObject);
            }
            // This is a separate if rather than an else, so the buy check runs even when an
            // earlier branch fired in the same frame.
            if (touch.mousePhase == TouchPhase.Ended && list.transform.GetChild(2).guiTexture.HitTest(touch.mousePos1))
            {
                waitMonent.enabled = true;
                Store.Purchase(gameObject, "zhuanpan_quguanggao");
            }
        }
    }

    void productPurchased(string product)
    {
        // Only the one product id is handled; any other id is ignored and the wait indicator stays
        // shown.
        switch (product)
        {
            case "zhuanpan_quguanggao":
                PlayerPrefs.SetInt("DeleteAD", 1);
                waitMonent.enabled = false;
                Application.LoadLevel("SelectModol");
                break;
        }
    }
    void productPurchaseCancelled(string product)
    {
        waitMonent.enabled = false;
    }
    void productPurchaseFailed(string product)
    {
        waitMonent.enabled = false;
    }
    void restoreCompletedTransactionsFinished(string info) 
    {
        // Sets the flag whatever info contains.
        PlayerPrefs.SetInt("DeleteAD", 1);
        Application.LoadLevel("SelectModol");
    }
}
