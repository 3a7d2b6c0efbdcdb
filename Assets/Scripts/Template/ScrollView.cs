/*
 * Drives the template selection screen: a horizontally draggable strip of items under the "List"
 * object, paged nine per screen. A tap on an item sets static fields on ContrlScript and this
 * class, then loads another scene. Start loads the saved roulettes, builds one extra item per
 * roulette through initList and AddItem, and reads the language flag from PlayerPrefs. Each Update
 * swaps language textures and turns single-touch Began, Moved and Ended phases into press, drag
 * and release. It then eases the list toward curMouseWorldPoint and handles the settings,
 * popup-close and remove-ad buttons. The static fields carry the choice into later scenes, and
 * PopupWindow resets them before returning to scene 0.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScrollView : MonoBehaviour
{
    public static int listCount;                 //滚动视图中，列表数目
    public static int ID;
    /// <summary>
    /// -1 means no preset is chosen; onCheck sets it from the tapped item's number (item 7 gives
    /// 6), and PopupWindow puts it back to -1.
    /// </summary>
    public static int Template_index = -1;
    public static bool Rendering = false;
    public static bool selectDefine = false;
    public static bool create = false;
    public static int index = 0;
    public static bool English = false;
    /// <summary>
    /// Holds Roulette objects; initList casts each entry to Roulette, so an entry of any other type
    /// throws InvalidCastException.
    /// </summary>
    public static ArrayList RoulettesList = new ArrayList();
    /// <summary>
    /// Name of the item hit at touch Began; names must parse as integers, because both Update and
    /// onCheck run int.Parse on them.
    /// </summary>
    public static string block_name;
    public GameObject mainCamera;
    public GameObject camera2;
    public GameObject AddObject;                   //新建列表的游戏物体
    public GameObject listObj;
    public GameObject afterPassShow;
    public Texture[] modolTitle_EN;
    public Texture[] modolTitle_ZH;
    public Texture[] tilte_nameTexture;
    /// <summary>
    /// Multiplied by Time.deltaTime to give each frame's Lerp fraction; at 50 and 60 fps that is
    /// about 0.83, so the list closes most of the gap in one frame.
    /// </summary>
    public float speed = 50;
    public GUITexture guiTexture;
    public GUITexture setButton;
    public GUITexture pageSelected;
    public GUITexture removeAd;
    public GUITexture title;
    public GUITexture titleTips;

    public AudioSource[] audio;
    /// <summary>
    /// Local position the list eases toward in every Update; dragging sets it to the dragged
    /// position, and release sets x to -index * page.
    /// </summary>
    private Vector3 curMouseWorldPoint;
    private Vector3 previousMousePosition;
    /// <summary>
    /// 0 means no scroll has happened yet, 1 means the last drag step went right and 2 means it
    /// went left; a release while it is still 0 counts as a tap.
    /// </summary>
    private int moveDir;
    private int inrex;
    private int page;                               //列表所在的页数
    private int selectIndex;
    /// <summary>
    /// While true, Update shows the notice popup and blocks list touches through canTouch.
    /// </summary>
    private Boolean showPopup = false;
    private bool isMousePressed = false;            //鼠标是否按下
    private bool DeleteSth = false;
    private bool canTouch = false;
    float moveDist = 0;                             //判断是左划还是右划
    private string[] Rotary_table_contents;
    private MyTouch myTouch;
    /// <summary>
    /// Handles a tap on the item whose name is passed in. Items 1 to 7 each get a fixed template
    /// index, slot count and labels for ContrlScript, and item 0 loads scene 1. Item 8 only raises
    /// the notice popup, and any higher number is a user-made roulette whose selectIndex is passed
    /// on as ID. int.Parse throws FormatException for a name that is not a number.
    /// </summary>
    private void onCheck(string name)
    {
        if (SetScenesScript.is_Sound_on)
        {
            audio[0].Play();
        }
        int value = int.Parse(name);
        // Reset first, so the cases that assign no labels (0, 6, 8 and above 8) leave a fresh
        // 14-slot array rather than the previous template's labels.
        ContrlScript.component = new string[14];
        switch (value)
        {
            case 0:
                Application.LoadLevel(1);
                break;
            case 1:
                Template_index = 0;
                ContrlScript.mainRoulette_Blocknumber = 2;
                // Each label array's length matches the slot count set just above (2 here); the
                // Chinese and English arrays of a case must have equal lengths.
                Rotary_table_contents = new String[] { "No", "Yes" };
                ContrlScript.component = Rotary_table_contents;
                Rendering = true;
                Application.LoadLevel(3);
                break;
            case 2:
                Template_index = 1;
                ContrlScript.mainRoulette_Blocknumber = 8;
                if (!English)
                {
                    Rotary_table_contents = new String[] { "一小口", "不用喝", "喝半瓶", "喝整杯", "一大口", "喝整瓶", "喝三杯", "喝半杯" };
                }
                else
                {
                    Rotary_table_contents = new String[] { "one small sip", "pass this turn", "half a glass", "one glass", "one big sip", "one bottle", "three glasses", "half a bottle" };
                }
                ContrlScript.component = Rotary_table_contents;
                Rendering = true;
                Application.LoadLevel(3);
                break;
            case 3:
                Template_index = 2;
                ContrlScript.mainRoulette_Blocknumber = 10;
                if (!English)
                {
                    Rotary_table_contents = new String[] { "让对方做", "倒垃圾", "铺床", "家务全包", "擦地板", "免做一样", "擦窗子", "刷碗", "洗衣服", "擦桌子" };
                }
                else
                {
                    Rotary_table_contents = new String[] { "give one out", "empty the trash", "make the bed", "mop the floor", "all take", "pass this turn", "clean the windows", "wish the dishes", "do laundering", "wipe the table" };
                }
                ContrlScript.component = Rotary_table_contents;
                Rendering = true;
                Application.LoadLevel(3);
                break;
            case 4:
                Template_index = 3;
                ContrlScript.mainRoulette_Blocknumber = 6;
                if (!English)
                {
                    Rotary_table_contents = new String[] { "二", "三", "四", "五", "六", "一" };
                }
                else
                {
                    Rotary_table_contents = new String[] { "two", "three", "four", "five", "six", "one" };
                }
                ContrlScript.component = Rotary_table_contents;
                Rendering = true;
                Application.LoadLevel(3);
                break;
            // Item 7 maps to index 6 and is the only case that fills two wheels: component and its
            // count for the first, component2 and SecondRoulette_Blocknumber for the second.
            case 7:
                Rendering = true;
                Template_index = 6;
                ContrlScript.mainRoulette_Blocknumber = 10;
                if (!English)
                {
                    Rotary_table_contents = new String[] { "脖子", "胸部", "嘴唇", "私处", "耳朵", "任意", "屁股", "背部", "大腿", "脚趾" };
                }
                else
                {
                    Rotary_table_contents = new String[] { "neck", "breast", "lips", "private", "ears", "as you wish", "bottom", "back", "legs", "sole" };
                }
                ContrlScript.component = Rotary_table_contents;
                ContrlScript.SecondRoulette_Blocknumber = 8;
                if (!English)
                {
                    Rotary_table_contents = new String[] { "捏", "咬", "揉", "亲", "舔", "挠", "任意", "吸" };
                }
                else
                {
                    Rotary_table_contents = new String[] { "pinch", "bite", "rub", "kiss", "lick", "beat", "sa you wish", "suck" };
                }

                ContrlScript.component2 = Rotary_table_contents;
                Application.LoadLevel(3);
                break;
            // Item 6 maps to index 4 (item 5 takes 5); it assigns no labels, so component stays
            // the empty array made above.
            case 6:
                Template_index = 4;
                ContrlScript.mainRoulette_Blocknumber = 4;
                Rendering = true;
                Application.LoadLevel(3);
                break;
            case 5:
                Template_index = 5;
                ContrlScript.mainRoulette_Blocknumber = 4;
                if (!English)
                {
                    Rotary_table_contents = new String[] { "东", "南", "西", "北" };
                }
                else
                {
                    Rotary_table_contents = new String[] { "east", "south", "west", "north" };
                }
                ContrlScript.component = Rotary_table_contents;
                Rendering = true;
                Application.LoadLevel(3);
                break;
            case 8:
                showPopup = true;
                Template_index = 8;
                break;
        }
        // Runs after the switch even when a case has called LoadLevel, because that call does not
        // leave this method; items 0 to 8 therefore clear selectDefine.
        if (value > 8)
        {
            selectDefine = true;
            // selectIndex was set by Update from the same item name at touch Began.
            ID = selectIndex;
            Application.LoadLevel(3);
        }
        else
        {
            selectDefine = false;
        }
    }

    void Awake()
    {
        listObj = GameObject.Find("List");
        // Counted here, before Start adds roulette items; Update recounts it every frame.
        listCount = listObj.transform.GetChildCount();
    }

    // Use this for initialization
    void Start()
    {
        // These run before initList, which creates one item for each entry of RoulettesList.
        LoadXMLScript.LoadRoulettesList();
        XMLScript.LoadTemplateList();
        myTouch = new MyTouch();
        //创建列表
        curMouseWorldPoint = listObj.transform.localPosition;
        initList();
        moveDir = 0;
        page = 0;
        index = 0;
        isMousePressed = false;  //鼠标是否按下
        // With index 0 the target is the origin, so after the build the list eases to x = 0.
        curMouseWorldPoint = new Vector3(-index, 0, 0);
        mainCamera.active = true;
        canTouch = true;
        // SetScenesScript writes this key as 1 or 0; a missing key reads as 0, which selects
        // Chinese.
        if (PlayerPrefs.GetInt("English_Open") == 1)
        {
            English = true;
        }
        else
        {
            English = false;
        }
        // Keeps the AD object alive across the scene loads this screen starts.
        DontDestroyOnLoad(AD);
    }

    // Update is called once per frame
    void Update()
    {

        myTouch.getMousePos();
        if (English)
        {
            // Textures are reassigned every frame. The loops need at least nine children under
            // List and nine entries in each title array. tilte_nameTexture needs six entries: 0, 2
            // and 4 are English and 1, 3 and 5 are Chinese.
            for (int i = 0; i < 9; i++)
            {
                listObj.transform.GetChild(i).GetChild(0).renderer.material.mainTexture = modolTitle_EN[i];
            }
            title.transform.localPosition=new Vector3(0.5f,0.91f,0.01f);
            title.transform.GetComponent<GUITexture>().texture = tilte_nameTexture[0];
            titleTips.transform.GetComponent<GUITexture>().texture=tilte_nameTexture[2];
            removeAd.texture = tilte_nameTexture[4];
        }
        else
        {
            for (int i = 0; i < 9; i++)
            {
                listObj.transform.GetChild(i).GetChild(0).renderer.material.mainTexture = modolTitle_ZH[i];
            }
            title.transform.GetComponent<GUITexture>().texture = tilte_nameTexture[1];
            titleTips.transform.GetComponent<GUITexture>().texture = tilte_nameTexture[3];
			removeAd.texture = tilte_nameTexture[5];

        }
        // Only exactly one touch is handled, and only while canTouch is true; the popup block
        // below clears it while the notice is shown.
        if (myTouch.touchCount == 1 && canTouch)
        {
            if (myTouch.mousePhase == TouchPhase.Began)
            {
                if (mainCamera.active)
                {
                    Ray ray = Camera.main.ScreenPointToRay(myTouch.mousePos1);
                    RaycastHit hit;
                    hit = new RaycastHit();
                    for (int i = 0; i < listCount; i++)
                    {
                        // A single ray hits at most one collider, so at most one child matches. If
                        // nothing matches, isMousePressed stays false and the rest of the gesture
                        // is ignored.
                        if (Physics.Raycast(ray, out hit, 100f) && hit.collider == listObj.transform.GetChild(i).transform.collider)
                        {
                            Debug.DrawLine(myTouch.mousePos1, hit.point, Color.red);
                            isMousePressed = true;                           //当按下鼠标后开始判断是否拖动
                            moveDist = myTouch.mousePos1.x;
                            block_name = listObj.transform.GetChild(i).name;
                            selectIndex = int.Parse(block_name);
                        }
                    }
                }
            }
            else if (myTouch.mousePhase == TouchPhase.Moved)
            {
                if (isMousePressed)
                {

                    // x goes through getLocalMouseX, the same conversion used for
                    // previousMousePosition, so delta compares like with like.
                    var newMousePosition = new Vector3(getLocalMouseX(myTouch.mousePos1.x), myTouch.mousePos1.y, listObj.transform.position.z);

                    //鼠标移动的距离
                    float delta = (Camera.main.ScreenToWorldPoint(newMousePosition).x - Camera.main.ScreenToWorldPoint(previousMousePosition).x);

                    // Scrolling starts only once the finger is more than 10 pixels in x from where
                    // it went down; smaller moves leave moveDir at 0, so the release is treated as
                    // a tap.
                    if (Mathf.Abs(moveDist - myTouch.mousePos1.x) > 10)
                    {
                        //判断当鼠标移动超多多少才开始滚动
                        curMouseWorldPoint = new Vector3(listObj.transform.localPosition.x + delta, 0, 0);
                        // Setting both the position and the Lerp target keeps the easing below
                        // from pulling the list back while it is dragged.
                        listObj.transform.localPosition = new Vector3(listObj.transform.localPosition.x + delta, 0, 0);
                        if (previousMousePosition.x < newMousePosition.x)
                        {
                            moveDir = 1;
                        }
                        else if (previousMousePosition.x > newMousePosition.x)
                        {
                            moveDir = 2;
                        }
                    }
                }
            }
            else if (myTouch.mousePhase == TouchPhase.Ended)
            {
                if (isMousePressed)
                {
                    //判断是左划还是右划
                    if (moveDir == 2)
                    {
                        // On a left swipe with listCount 20, (20 - 1) / 9 = 2, so page rises by
                        // one per swipe and stops at 2. With nine or fewer items page stays 0, so
                        // the target -index * page is 0 and the list settles back at x = 0.
                        index = Mathf.CeilToInt(Mathf.Abs(transform.localPosition.x));
                        //一页有九列
                        if (listCount > 9)
                        {
                            //判断这页是否最后一页
                            if (page < (listCount - 1) / 9)
                            {
                                page++;
                            }
                            else
                            {
                                page = (listCount - 1) / 9;
                            }
                        }
                        else
                        {
                            if (index > listCount - 1)
                            {
                                index = listCount - 1;
                            }
                        }
                        curMouseWorldPoint = new Vector3(-index * page, 0, 0);
                    }
                    else if (moveDir == 1)
                    {
                        // If the list has been dragged past x = 0 (the rounded-up local x is above
                        // 0), index and page reset to 0. Otherwise page drops by one but never
                        // below 0.
                        index = Mathf.CeilToInt(Mathf.Abs(transform.position.x));
                        //一页有九列
                        if (listCount > 9)
                        {
                            //不是第一页时响应此代码
                            if (Mathf.CeilToInt(listObj.transform.localPosition.x) > 0)
                            {
                                index = 0;
                                page = 0;
                            }
                            if (page <= 0)
                            {
                                page = 0;
                            }
                            else
                            {
                                page -= 1;
                            }
                        }
                        else
                        {
                            //不是第一页时响应此代码
                            if (Mathf.CeilToInt(listObj.transform.localPosition.x) > 0)
                            {
                                index = 0;
                            }
                        }
                        curMouseWorldPoint = new Vector3(-index * page, 0, 0);
                    }
                    else
                    {
                        // No horizontal scroll happened, so the release selects the item that was
                        // hit at Began.
                        onCheck(block_name);
                    }

                }
                // Reset after taps and swipes alike, so the next Began starts clean.
                moveDir = 0;
                isMousePressed = false;

            }
            //转换为世界坐标系
            previousMousePosition = new Vector3(getLocalMouseX(myTouch.mousePos1.x), myTouch.mousePos1.y, myTouch.mousePos1.z);
        }

        float step = Time.deltaTime * speed;
        // Lerp clamps its fraction to 1, so when deltaTime * speed reaches 1 the list jumps
        // straight to the target.
        listObj.transform.localPosition = Vector3.Lerp(listObj.transform.localPosition, curMouseWorldPoint, step);
        // These buttons react to any touch release, even while canTouch locks the list; the
        // popup's children 0 and 3 both close it.
        if (myTouch.mousePhase == TouchPhase.Ended)
        {
            if (setButton.HitTest(myTouch.mousePos1))
            {
                if (SetScenesScript.is_Sound_on)
                {
                    audio[0].Play();
                }
                Application.LoadLevel(5);
            }
            else if (guiTexture.transform.GetChild(0).guiTexture.HitTest(myTouch.mousePos1))
            {
                showPopup = false;
            }
            else if (guiTexture.transform.GetChild(3).guiTexture.HitTest(myTouch.mousePos1))
            {
                showPopup = false;
            }
            else if (removeAd.HitTest(myTouch.mousePos1))
            {
                Application.LoadLevel(6);
            }
        }
        if (titleTips.gameObject.active)
        {
            // A new WaitAndShow starts on every frame in which titleTips' object is active; each
            // one acts after five seconds.
            StartCoroutine(WaitAndShow(5.0f));
        }
        listCount = listObj.transform.GetChildCount();


        // DeleteSth is raised by the Yes button in OnGUI and cleared by DeleteItem, so one press
        // removes the child at index once.
        if (DeleteSth)
        {
            DeleteItem(index);
        }

        //guiTexture.enabled用来控制在此页面加载guiTexture
        if (showPopup)
        {

            guiTexture.enabled = true;
            guiTexture.transform.GetChild(1).GetComponent<GUIText>().enabled = true;
            guiTexture.transform.GetChild(2).GetComponent<GUITexture>().enabled = true;
            if (English)
            {
                guiTexture.transform.GetChild(1).localPosition = new Vector3(0, 0.298f, 0);
                guiTexture.transform.GetChild(1).GetComponent<GUIText>().text = "This function is not open, looking \nforward to the next version";
            }
            else
            {
                guiTexture.transform.GetChild(1).GetComponent<GUIText>().text = "此功能暂未开启,期待下一版本";
            }
            // Blocks list touches while the notice is up; the else branch unblocks them on the
            // first frame after it closes.
            canTouch = false;
        }
        else
        {
            guiTexture.enabled = false;
            guiTexture.transform.GetChild(1).GetComponent<GUIText>().enabled = false;
            guiTexture.transform.GetChild(2).GetComponent<GUITexture>().enabled = false;
            canTouch = true;
        }
        // While clearData is true, the Gem key and the Roulette.xml saved under persistentDataPath
        // are removed.
        if (clearData)
        {
            PlayerPrefs.DeleteKey("Gem");
            if (System.IO.File.Exists(Application.persistentDataPath + "//Roulette.xml"))
            {
                //有这个文件删除
                System.IO.File.Delete(Application.persistentDataPath + "//Roulette.xml");
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();

        }
    }
    /// <summary>
    /// Divides a screen x by this object's local x scale; at scale 2, an x of 400 becomes 200.
    /// </summary>
    private float getLocalMouseX(float v)
    {
        return v / transform.localScale.x;

    }

    /// <summary>
    /// Draws two buttons in the bottom corners while camera2 is active. No returns early from this
    /// pass; Yes flags a deletion for the next Update.
    /// </summary>
    void OnGUI()
    {
        if (camera2.active)
        {
            //添加一个No按钮
            if (GUI.Button(new Rect(2, Screen.height - 30, 50, 30), "No"))
            {
                return;
            }
            //添加一个Yes按钮
            if (GUI.Button(new Rect(Screen.width - 50, Screen.height - 30, 50, 30), "Yes"))
            {
                DeleteSth = true;

            }
        }
    }

    /// <summary>
    /// 删除某条地址列表
    /// </summary>
    /// <param name="item"></param>
    public void DeleteItem(int item)
    {
        GameObject g = listObj.transform.GetChild(item).gameObject;
        // Destroy takes effect at the end of the frame, so during the loop below the removed child
        // is still at position item and moves with the children after it.
        Destroy(g);

        //当所删掉的列表不是最后一条时被删条之后的所有列表都上移
        for (int i = item; i < listObj.transform.GetChildCount(); i++)
        {
            listObj.transform.GetChild(i).position = new Vector3(listObj.transform.GetChild(i).position.x, listObj.transform.GetChild(i).position.y - 2.4f * listObj.transform.GetChild(i).transform.localScale.y, listObj.transform.GetChild(i).position.z);
        }

        //保存被删除的模板状态,用于Template函数判断是否要被添加
        PlayerPrefs.SetString("DeleteIndex", g.gameObject.name);
        DeleteSth = false;
    }


    /// <summary>
    /// 当创建新的地址列表时新建游戏物体List，并添加其作为ListObj的子游戏物体
    /// 更新显示
    /// </summary>
    /// <returns></returns>
    public GameObject AddItem()
    {
        // New items copy the last child's position and rotation, then get an offset chosen by the
        // new child count.
        listCount = listObj.transform.GetChildCount();
        // Needs at least one existing child under List, since listCount - 1 must be a valid child
        // index.
        GameObject g = listObj.transform.GetChild(listCount - 1).gameObject;

        GameObject newItem = (GameObject)Instantiate(AddObject, g.transform.position, g.transform.localRotation);
        //添加列表
        newItem.transform.parent = listObj.transform;
        // Named by the child count before adding, so with nine children present the new item is
        // "9", which onCheck treats as a user roulette (value > 8).
        newItem.name = listCount.ToString();//将新建的新建的文本命名为创建的顺序
        newItem.transform.GetChild(0).GetComponent<TextMesh>().text = newItem.name;
        listCount = listObj.transform.GetChildCount();
        //下移一列，（实现整体在上一列下移的效果）
        if (listCount % 9 == 1)  //每页第一个要下移两条
        {
            newItem.transform.localPosition += new Vector3(2f, 2f, 0);
        }
        else if (listCount % (inrex * 9 + 3) == 1 || listCount % (inrex * 9 + 6) == 1)  //第四个和第七个要上移一条
        {
            newItem.transform.localPosition += new Vector3(-2f, -1f, 0);
        }
        else                                                 //其余都下移一条
        {
            newItem.transform.localPosition += new Vector3(1f, 0f, 0);
        }
        return newItem;
    }

    /// <summary>
    /// 初始化地址列表，处理newItem中的值
    /// </summary>
    public void initList()
    {
        // Roulette names longer than four characters get a line break after every four characters.
        // Each inserted newline shifts the next slot by one, hence j * 5 - 1: for example,
        // "abcdefghi" has count 2, gets breaks at 4 and 9, and becomes "abcd\nefgh\ni".
        listObj = GameObject.Find("List");
        curMouseWorldPoint = listObj.transform.localPosition;
        for (int i = 0; i < RoulettesList.Count; i++)
        {
            string str = ((Roulette)RoulettesList[i]).name;
            if (str.Length > 4)
            {
                int count = str.Length / 4;
                for (int j = 1; j < count + 1; j++)
                {
                    str = str.Insert(j * 5 - 1, "\n");
                }
            }
            // AddItem first sets the text to the item number; this replaces it with the wrapped
            // roulette name.
            AddItem().transform.GetChild(0).transform.GetComponent<TextMesh>().text = str;
        }
    }
    IEnumerator WaitAndShow(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Each finished wait moves the tip up 0.001 and 0.05 toward the camera, and disables its
        // texture once y reaches 0.9.
        if(titleTips.transform.position.y<0.9f)
        {
            titleTips.transform.position += new Vector3(0, 0.001f, -0.05f);
        }
        else
        {
            titleTips.transform.GetComponent<GUITexture>().enabled = false;
        }
    }
	public GameObject AD;
	private bool display=false;
	private bool clearData=false;
}
