/*
 * Shows a swipeable horizontal row of roulette style panels under the "List" object, a name input
 * box, and buttons to move between scenes. A single-finger drag that starts on this object's
 * collider moves the list. On release the list snaps to a whole-number offset, and that offset
 * becomes the static Styleindex. Every frame the chosen panel is enlarged and pulled forward, and
 * the list eases toward its target. Pressing next builds a Roulette from the typed name and
 * Styleindex and appends it to ScrollView.RoulettesList. At Start, one extra panel is cloned for
 * each id stored in RouletteTemplateList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EditScenesScript1 : MonoBehaviour
{
    public GameObject listObj;
    public GameObject AddObject;

    private Vector3 previousMousePosition;
    private Vector3 curMouseWorldPoint;
    private int listCount;
    private int moveDir;
    private float moveDist;
    private bool isMousePressed;
    public Texture LastStep;
    public Texture NextStep;
    public GUITexture moreButton;
    public GUITexture back;
    public GUITexture next;
    public GUITexture input;
    public GUITexture title;


    public Texture[] texture_en;
    public Texture[] panelMaterial;
    public AudioSource[] audio;

    /// <summary>
    /// Holds template ids added by MoreTemplate. Being static, the list survives level loads.
    /// initTemplate turns each entry into one extra panel.
    /// </summary>
    public static ArrayList RouletteTemplateList = new ArrayList();
    /// <summary>
    /// Index of the selected panel, which is also the negated x the list snaps to. Being static, it
    /// keeps the last choice when the scene is reloaded.
    /// </summary>
    public static int Styleindex = 2;

    private iPhoneKeyboard keyboard;
    public static string inputText = string.Empty;
    private MyTouch myTouch;
    private float speed = 10;


    private void onCheck(int index)
    {
        if (index == 0)
            Application.LoadLevel(1);
    }
    void Awake()
    {
        listObj = GameObject.Find("List");
        isMousePressed = false;
        listCount = listObj.transform.GetChildCount();
        curMouseWorldPoint = listObj.transform.localPosition;
        moveDir = 0;
        // The list targets x = -Styleindex, so it opens centred on the previously chosen panel.
        curMouseWorldPoint = new Vector3(-Styleindex, 0, 0);
    }
    // Use this for initialization
    void Start()
    {
        myTouch = new MyTouch();
        if (ScrollView.English)
        {
            title.transform.localPosition = new Vector3(0.64f, 0.93f, -0.01f);
            title.GetComponent<GUITexture>().texture = texture_en[0];
            moreButton.transform.GetChild(0).transform.GetComponent<GUITexture>().texture = texture_en[1];
        }
        initTemplate();
    }

    // Update is called once per frame
    void Update()
    {
        myTouch.getMousePos();
        if (myTouch.touchCount == 1)
        {
            if (myTouch.mousePhase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(myTouch.mousePos1);
                RaycastHit hit = new RaycastHit();
                // A drag only starts when the ray hits the collider on this script's own
                // GameObject.
                if (Physics.Raycast(ray, out hit, 100) && hit.collider == collider)
                {
                    Debug.DrawLine(myTouch.mousePos1, hit.point, Color.red);
                    isMousePressed = true;
                    // Remembers the screen x where the touch began, so the list ignores drags of
                    // 10 pixels or less.
                    moveDist = myTouch.mousePos1.x;
                }
            }
            else if (myTouch.mousePhase == TouchPhase.Moved)
            {//物体水平移动
                if (isMousePressed)
                {
                    Vector3 newMousePosition = new Vector3(getLocalMouseX(myTouch.mousePos1.x), myTouch.mousePos1.y, listObj.transform.position.z);
                    // Computes the world-space x moved since last frame. Both screen x values are
                    // first divided by this object's local x scale.
                    float delta = Camera.main.ScreenToWorldPoint(newMousePosition).x - Camera.main.ScreenToWorldPoint(previousMousePosition).x;
                    if (Mathf.Abs(moveDist - myTouch.mousePos1.x) > 10)
                    {
                        // The target follows the finger during the drag, so the Lerp below does
                        // not pull the list back.
                        curMouseWorldPoint = new Vector3(listObj.transform.localPosition.x + delta, 0, 0);
                        listObj.transform.localPosition = new Vector3(listObj.transform.localPosition.x + delta, 0, 0);
                        // moveDir records the last frame's horizontal direction: 1 is rightward
                        // and 2 is leftward. A release with moveDir 0 does not snap.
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
                        // A leftward swipe rounds the offset up. For example, list x -1.3 gives
                        // Styleindex 2, which is then clamped to the last child index.
                        Styleindex = Mathf.CeilToInt(Mathf.Abs(listObj.transform.localPosition.x));
                        if (Styleindex > listCount - 1)
                            Styleindex = listCount - 1;
                        curMouseWorldPoint = new Vector3(-Styleindex, 0, 0);
                        if (SetScenesScript.is_Sound_on)
                        {
                            audio[0].Play();
                        }
                    }

                    else if (moveDir == 1)
                    {
                        // A rightward swipe rounds down. For example, x -1.7 gives 1. Any x past 0
                        // (e.g. 0.2, whose ceiling is 1) resets the index to 0.
                        Styleindex = Mathf.FloorToInt(Mathf.Abs(listObj.transform.localPosition.x));
                        if (Mathf.CeilToInt(listObj.transform.localPosition.x) > 0)
                            Styleindex = 0;
                        curMouseWorldPoint = new Vector3(-Styleindex, 0, 0);
                        if (SetScenesScript.is_Sound_on)
                        {
                            audio[0].Play();
                        }
                    }
                }
                moveDir = 0;
                isMousePressed = false;
            }
            // Updated on every single-touch frame, so the next Moved frame measures delta from
            // here.
            previousMousePosition = new Vector3(getLocalMouseX(myTouch.mousePos1.x), myTouch.mousePos1.y, myTouch.mousePos1.z);
        }
        // Runs every frame regardless of touches: the selected panel gets scale (1.4, 2.1) and z
        // -1 so it sits in front of the others.
        listObj.transform.GetChild(Styleindex).transform.localScale = new Vector3(1.4f, 2.1f, 1f);
        listObj.transform.GetChild(Styleindex).transform.localPosition = new Vector3(listObj.transform.GetChild(Styleindex).transform.localPosition.x,
                                                                                 listObj.transform.GetChild(Styleindex).transform.localPosition.y, -1);
        float movespeed = Time.deltaTime * speed;
        // Eases toward the target with t = deltaTime * 10. At 60 fps t is about 0.17, so the list
        // covers about a sixth of the remaining gap each frame.
        listObj.transform.localPosition = Vector3.Lerp(listObj.transform.localPosition, curMouseWorldPoint, movespeed);

        for (int i = 0; i < listObj.transform.GetChildCount(); i++)
        {
            if (Styleindex != i)
            {
                // Every other panel is reset to the smaller scale at z 0, undoing the highlight
                // when the selection changes.
                listObj.transform.GetChild(i).transform.localScale = new Vector3(1, 1.5f, 0);
                listObj.transform.GetChild(i).transform.localPosition = new Vector3(listObj.transform.GetChild(i).transform.localPosition.x,
                                                                                 listObj.transform.GetChild(i).transform.localPosition.y, 0);
            }
        }
        // Releasing a touch on the input box opens the keyboard, prefilled with the current name.
        if (myTouch.mousePhase == TouchPhase.Ended && input.HitTest(myTouch.mousePos1))
            keyboard = iPhoneKeyboard.Open(inputText);
        if (keyboard != null)
        {
            // Text up to 10 UTF-8 bytes is kept whole; longer text keeps only its first 6
            // characters. For example, "helloworld!" (11 bytes) becomes "hellow", and four 3-byte
            // characters (12 bytes) stay as all 4.
            if (System.Text.Encoding.UTF8.GetByteCount(keyboard.text) <= 10)
                inputText = keyboard.text;
            else
                inputText = keyboard.text.Substring(0, Mathf.Min(6, keyboard.text.Length));
            if (keyboard.done)
            {
                // When typing is done, child 0 of the input box is hidden and child 1 shows the
                // name.
                input.transform.GetChild(0).GetComponent<GUITexture>().enabled = false;
                input.transform.GetChild(1).GetComponent<GUIText>().text = inputText;
                keyboard = null;
            }
        }


        // The three buttons are chained with else-if, so a release triggers at most one of them.
        if (myTouch.mousePhase == TouchPhase.Ended && moreButton.HitTest(myTouch.mousePos1))
        {
            if (SetScenesScript.is_Sound_on)
            {
                audio[0].Play();
            }
            Application.LoadLevel(4);
        }
        else if (myTouch.mousePhase == TouchPhase.Ended && next.HitTest(myTouch.mousePos1))
        {
            if (SetScenesScript.is_Sound_on)
            {
                audio[0].Play();
            }
            // The new Roulette carries the typed name and the chosen style, and is appended to the
            // shared list before level 2 loads.
            Roulette m = new Roulette(inputText + string.Empty);
            m.name = inputText;
            m.styleId = Styleindex;
            ScrollView.RoulettesList.Add(m);
            Application.LoadLevel(2);
        }
        else if (myTouch.mousePhase == TouchPhase.Ended && back.HitTest(myTouch.mousePos1))
        {
            if (SetScenesScript.is_Sound_on)
            {
                audio[0].Play();
            }
            Application.LoadLevel(0);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Clones AddObject at the position of the current last child and textures it with
    /// panelMaterial[index]. The list must already have at least one child.
    /// </summary>
    public void AddItem(int index)
    {
        listCount = listObj.transform.GetChildCount();
        GameObject lastChild = listObj.transform.GetChild(listCount - 1).gameObject;
        GameObject addclone = (GameObject)Instantiate(AddObject, lastChild.transform.position, lastChild.transform.localRotation);
        addclone.transform.GetComponent<MeshRenderer>().material.mainTexture = panelMaterial[index];
        addclone.transform.parent = listObj.transform;
        // The clone is named after its child index; for example, with 3 existing children it
        // becomes "3".
        addclone.name = listCount + string.Empty;
        listCount = listObj.transform.GetChildCount();
        // After parenting, the clone moves +1 on local x, so panels stay one unit apart and match
        // the whole-number snapping.
        addclone.transform.localPosition = addclone.transform.localPosition + new Vector3(1, 0, 0);
    }

    public void initTemplate()
    {
        for (int i = 0; i < RouletteTemplateList.Count; i++)
        {
            // Each entry is converted through its string form, so both boxed ints and numeric
            // strings are accepted.
            AddItem(int.Parse(RouletteTemplateList[i].ToString()));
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
