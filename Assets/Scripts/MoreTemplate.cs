/*
 * Shows the full set of roulette templates as a horizontally paged carousel, with a page indicator
 * and a confirm popup. Starting a touch on an item selects it. A swipe moves the list by whole
 * pages of up to 9 items, and a release without sideways movement opens the popup. Confirming adds
 * the selected index to EditScenesScript1.RouletteTemplateList, saves it with
 * XMLScript.SaveTemplateList and loads level 1. While the popup is visible, canTouch is false, so
 * carousel touches are ignored until it closes.
 */
using UnityEngine;

public class MoreTemplate : MonoBehaviour
{
    public static int listCount = 0;
    /// <summary>
    /// Index of the highlighted child; it is set by whichever item a touch began on.
    /// </summary>
    public static int selectIndex;
    public GameObject listObj;
    public GUITexture windowsTexture;
    public GUITexture pageSelected;

    private Vector3 previousMousePosition;
    private Vector3 curMouseWorldPoint;
    private int moveDir;
    private float moveDist;
    private bool isMousePressed;
    public GUITexture back, title;
    public Texture title_en;
    private bool showPopup;



    public AudioSource[] audio;
    /// <summary>
    /// Static per-item offset; together with page it sets the list's target x as -index * page.
    /// </summary>
    public static int index;
    public float speed = 50;
    /// <summary>
    /// False while the popup is visible, which blocks carousel dragging and selection.
    /// </summary>
    private bool canTouch;
    private int page;

    private MyTouch myTouch;


    private void onCheck(int index)
    {
        if (SetScenesScript.is_Sound_on)
        {
            audio[0].Play();
        }
        // The popup itself is drawn and enabled further down in Update on the next pass, based on
        // showPopup.
        showPopup = true;
    }

    void Awake()
    {
        isMousePressed = false;
        curMouseWorldPoint = listObj.transform.localPosition;
        listCount = listObj.transform.GetChildCount();
        moveDir = 0;
        page = 0;
        curMouseWorldPoint = new Vector3(-index, 0, 0);
        canTouch = true;
    }
    // Use this for initialization
    void Start()
    {
        myTouch = new MyTouch();
        if (ScrollView.English)
        {
            title.GetComponent<GUITexture>().texture = title_en;
        }
    }

    // Update is called once per frame
    void Update()
    {
        myTouch.getMousePos();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        if (myTouch.touchCount == 1 && canTouch)
        {
            if (myTouch.mousePhase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(myTouch.mousePos1);
                RaycastHit hit = new RaycastHit();
                // The same ray is tested against each child's collider; if several match, the last
                // one wins and becomes selectIndex.
                for (int i = 0; i < listCount; i++)
                {
                    if (Physics.Raycast(ray, out hit, 100) && hit.collider == listObj.transform.GetChild(i).transform.collider)
                    {
                        isMousePressed = true;
                        moveDist = myTouch.mousePos1.x;
                        selectIndex = i;
                    }
                }

            }
            else if (myTouch.mousePhase == TouchPhase.Moved)
            {//物体水平移动
                if (isMousePressed)
                {
                    Vector3 newMousePosition = new Vector3(getLocalMouseX(myTouch.mousePos1.x), myTouch.mousePos1.y, listObj.transform.position.z);
                    float delta = Camera.main.ScreenToWorldPoint(newMousePosition).x - Camera.main.ScreenToWorldPoint(previousMousePosition).x;
                    // Drags of 15 pixels or less do not move the list, so small taps still count
                    // as selections.
                    if (Mathf.Abs(moveDist - myTouch.mousePos1.x) > 15)
                    {
                        curMouseWorldPoint = new Vector3(listObj.transform.localPosition.x + delta, 0, 0);
                        listObj.transform.localPosition = new Vector3(listObj.transform.localPosition.x + delta, 0, 0);
                        if (previousMousePosition.x < newMousePosition.x)
                            moveDir = 1;
                        else if (previousMousePosition.x > newMousePosition.x)
                            moveDir = 2;
                    }
                }
            }
            else if (myTouch.mousePhase == TouchPhase.Ended)
            {
                if (isMousePressed)
                {
                    if (moveDir == 2)
                    {
                        // Here index is taken from this object's local x scale, not from the
                        // list's position.
                        index = Mathf.CeilToInt(Mathf.Abs(transform.localScale.x));
                        // Pages hold 9 items: with 20 children, (20 - 1) / 9 = 2, so pages 0 to 2
                        // exist. Each page step moves the indicator 0.15 to the right.
                        if (page < (listCount - 1) / 9)
                        {
                            page = page + 1;
                            pageSelected.transform.localPosition = pageSelected.transform.localPosition + new Vector3(0.15f, 0, 0);
                            if (SetScenesScript.is_Sound_on)
                            {
                                audio[1].Play();
                            }
                        }
                        else
                        {
                            page = (listCount - 1) / 9;
                        }
                        curMouseWorldPoint = new Vector3(-index * page, 0, 0);
                    }
                    else if (moveDir == 1)
                    {
                        // Rightward swipe: if the list is past x 0, both index and page reset to
                        // 0. Otherwise page drops by one, and the indicator moves left only when
                        // the result is still 0 or more.
                        index = Mathf.CeilToInt(Mathf.Abs(listObj.transform.localPosition.x));
                        if (Mathf.CeilToInt(listObj.transform.localPosition.x) > 0)
                        {
                            index = 0;
                            page = 0;
                        }
                        if (page < 0)
                        {
                            page = 0;
                        }
                        else
                        {
                            page = page - 1;
                        }
                        if (page >= 0)
                        {
                            pageSelected.transform.localPosition = pageSelected.transform.localPosition + new Vector3(-0.15f, 0, 0);
                            if (SetScenesScript.is_Sound_on)
                            {
                                audio[1].Play();
                            }
                        }
                        else
                        {
                            // Coming from page 0, page briefly becomes -1 and is clamped back to 0
                            // without moving the indicator.
                            page = 0;
                        }
                        curMouseWorldPoint = new Vector3(-index * page, 0, 0);
                    }

                    else
                    {
                        // A release with no recorded direction counts as a tap and opens the
                        // confirm popup for the selected item.
                        onCheck(selectIndex);
                    }
                }
                moveDir = 0;
                isMousePressed = false;
            }
            previousMousePosition = new Vector3(getLocalMouseX(myTouch.mousePos1.x), myTouch.mousePos1.y, myTouch.mousePos1.z);
        }
        // Every frame, the selected item is scaled to 1.5 and brought to z -1, and all others
        // return to scale 1 at z 0.
        listObj.transform.GetChild(selectIndex).transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        listObj.transform.GetChild(selectIndex).transform.localPosition = new Vector3(listObj.transform.GetChild(selectIndex).transform.localPosition.x,
                                                                                 listObj.transform.GetChild(selectIndex).transform.localPosition.y, -1);
        for (int i = 0; i < listObj.transform.GetChildCount(); i++)
        {
            if (selectIndex != i)
            {
                listObj.transform.GetChild(i).transform.localScale = new Vector3(1, 1f, 0);
                listObj.transform.GetChild(i).transform.localPosition = new Vector3(listObj.transform.GetChild(i).transform.localPosition.x,
                                                                                 listObj.transform.GetChild(i).transform.localPosition.y, 0);
            }
        }
        float movespeed = Time.deltaTime * speed;
        // With speed 50 the Lerp factor is deltaTime * 50, about 0.83 at 60 fps, so the list
        // nearly snaps to its target within a frame or two.
        listObj.transform.localPosition = Vector3.Lerp(listObj.transform.localPosition, curMouseWorldPoint, movespeed);


        listCount = listObj.transform.GetChildCount();
        if (myTouch.mousePhase == TouchPhase.Ended && back.HitTest(myTouch.mousePos1))
        {
            if (SetScenesScript.is_Sound_on)
            {
                audio[0].Play();
            }
            Application.LoadLevel(1);
        }
        else if (myTouch.mousePhase == TouchPhase.Ended && windowsTexture.transform.GetChild(0).guiTexture.HitTest(myTouch.mousePos1))
        {
            showPopup = false;
        }
        else if (myTouch.mousePhase == TouchPhase.Ended && windowsTexture.transform.GetChild(3).guiTexture.HitTest(myTouch.mousePos1))
        {
            showPopup = false;
            if (!EditScenesScript1.RouletteTemplateList.Contains(selectIndex))
            {
                EditScenesScript1.RouletteTemplateList.Add(selectIndex);
                XMLScript.SaveTemplateList();
                Application.LoadLevel(1);
            }
        }

        // Popup visibility and text are rewritten every frame from showPopup. The text says the
        // template is already chosen, or asks whether to add it, with English text replacing the
        // Chinese when ScrollView.English is set.
        if (showPopup)
        {
            windowsTexture.enabled = true;
            windowsTexture.transform.GetChild(0).GetComponent<GUITexture>().enabled = true;
            windowsTexture.transform.GetChild(1).GetComponent<GUIText>().enabled = true;
            if (EditScenesScript1.RouletteTemplateList.Contains(selectIndex))
            {
                windowsTexture.transform.GetChild(1).GetComponent<GUIText>().text = " 您已选择";
                if (ScrollView.English)
                {
                    windowsTexture.transform.GetChild(1).GetComponent<GUIText>().text = "You choosed";
                }
            }
            else
            {
                windowsTexture.transform.GetChild(1).GetComponent<GUIText>().text = " 是否确定新增 ?";

                if (ScrollView.English)
                {
                    windowsTexture.transform.GetChild(1).GetComponent<GUIText>().text = "Add new roulette ?";
                }
            }
            windowsTexture.transform.GetChild(2).GetComponent<GUITexture>().enabled = true;
            windowsTexture.transform.GetChild(3).GetComponent<GUITexture>().enabled = true;
            canTouch = false;
        }
        else
        {
            windowsTexture.enabled = false;
            windowsTexture.transform.GetChild(0).GetComponent<GUITexture>().enabled = false;
            windowsTexture.transform.GetChild(1).GetComponent<GUIText>().enabled = false;
            windowsTexture.transform.GetChild(2).GetComponent<GUITexture>().enabled = false;
            windowsTexture.transform.GetChild(3).GetComponent<GUITexture>().enabled = false;
            canTouch = true;
        }
    }

    /// <summary>
    /// Divides a screen x by this object's local x scale before it is converted to world space.
    /// </summary>
    private float getLocalMouseX(float v)
    {
        return v / transform.localScale.x;
    }
}
