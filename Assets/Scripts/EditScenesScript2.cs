/*
 * Edits the slice names of the roulette most recently added to ScrollView.RoulettesList, using a
 * vertical list of input rows under "InputList". Each row uses child 0 as its name text, child 1
 * as a delete button, and child 2 as a placeholder image that is hidden once the row has a name.
 * Each frame, Update scrolls the list with the drag bar handle or the touch area, handles the back
 * and next buttons, and then runs inputSth and deleteInputBox. The row count is mirrored into
 * ContrlScript.mainRoulette_Blocknumber, and each row's name into ContrlScript.component by row
 * index. Next saves through LoadXMLScript; back drops the roulette and returns to level 1.
 */
using UnityEngine;

public class EditScenesScript2 : MonoBehaviour
{
    public GameObject cloneInputBox;
    private GameObject list;

    public GUITexture LastStep;
    public GUITexture NextStep;
    public GUITexture AddItem;
    public GUITexture Dragbar;

    public Texture[] texture_en;
    public GUITexture title;
    public GUITexture touchArea;

    public AudioSource audio;

    private int count;
    private int listCount;
    private bool dragMove;
    private float moveDist;

    private string inputText = string.Empty;
    private iPhoneKeyboard keyboard;

    private MyTouch touch;

    private Rect touchRect;

    /// <summary>
    /// Row whose name the open keyboard is editing; set when the keyboard opens.
    /// </summary>
    private int inputIndex;
    // Use this for initialization
    void Start()
    {
        list = GameObject.Find("InputList");
        touch = new MyTouch();
        // The touch area's screen rectangle is read once, so it will not follow later moves of
        // that GUITexture.
        touchRect = touchArea.GetScreenRect();
        if (ScrollView.English)
        {
            title.transform.localPosition = new Vector3(0.64f, 0.93f, 0.01f);
            AddItem.transform.GetChild(0).transform.GetComponent<GUITexture>().texture = texture_en[2];
        }
    }

    // Update is called once per frame
    void Update()
    {
        touch.getMousePos();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        // Refreshed every frame; inputSth, deleteInputBox and addInputBox all read this count.
        listCount = list.transform.GetChildCount();
        if (ScrollView.English)
        {
            for (int i = 0; i < listCount; i++)
            {
                // Applied to every row every frame, so rows added later also get the English
                // placeholder.
                list.transform.GetChild(i).GetChild(2).transform.localPosition = new Vector3(-0.4f, 0, -0.01f);
                list.transform.GetChild(i).GetChild(2).transform.GetComponent<GUITexture>().texture = texture_en[1];
            }
        }
        ContrlScript.mainRoulette_Blocknumber = listCount;
        if (touch.mousePhase == TouchPhase.Ended && LastStep.HitTest(touch.mousePos1))
        {
            if (SetScenesScript.is_Sound_on)
            {
                audio.Play();
            }
            // Going back removes the roulette appended on the previous screen, so it is not kept
            // half-finished. This assumes the list is not empty.
            ScrollView.RoulettesList.RemoveAt(ScrollView.RoulettesList.Count - 1);
            Application.LoadLevel(1);
        }
        else if (touch.mousePhase == TouchPhase.Ended && NextStep.HitTest(touch.mousePos1))
        {
            if (SetScenesScript.is_Sound_on)
            {
                audio.Play();
            }
            // Saves through LoadXMLScript; names were already added to namesList as they were
            // typed.
            LoadXMLScript.SaveRoulettesList();
            Application.LoadLevel(3);
        }
        else if (touch.mousePhase == TouchPhase.Ended && AddItem.HitTest(touch.mousePos1))
            addInputBox();
        else if (touch.mousePhase == TouchPhase.Began && Dragbar.transform.GetChild(0).guiTexture.HitTest(touch.mousePos1))
            moveDist = touch.mousePos1.y;
        else if (touch.mousePhase == TouchPhase.Moved && Dragbar.transform.GetChild(0).guiTexture.HitTest(touch.mousePos1))
        {
            if (touch.mousePos1.y < moveDist)
            {
                // Dragging down moves the handle down 0.02 and the list up 0.03. This happens only
                // while the list's y is below 1 + (rows - 4) * 0.16, which is 1.32 for 6 rows, and
                // the handle's world y is at least 0.26.
                if (list.transform.position.y < 1 + (list.transform.GetChildCount() - 4) * 0.16f)
                {
                    if (Dragbar.transform.GetChild(0).transform.position.y >= 0.26f)
                    {
                        Dragbar.transform.GetChild(0).transform.localPosition = Dragbar.transform.GetChild(0).transform.localPosition + new Vector3(0, -0.02f, 0);
                        list.transform.position = list.transform.position + new Vector3(0, 0.03f, 0);
                    }
                }
            }
            else
            {
                // Dragging up raises the handle while its y is at most 0.73. The list only moves
                // back down while the last row's local y is below -0.24.
                if (Dragbar.transform.GetChild(0).transform.position.y <= 0.73f)
                {
                    Dragbar.transform.GetChild(0).transform.localPosition = Dragbar.transform.GetChild(0).transform.localPosition + new Vector3(0, 0.02f, 0);
                    if (list.transform.GetChild(list.transform.GetChildCount() - 1).localPosition.y < -0.24f)
                        list.transform.position = list.transform.position + new Vector3(0, -0.03f, 0);
                }
            }
        }
        // Dragging in the touch area scrolls only when there are more than 4 rows and the finger
        // has moved over 5 pixels. Unlike the handle drag, the list still moves once the handle
        // reaches its limit.
        if (inRect(touchRect))
        {
            if (touch.mousePhase == TouchPhase.Began)
            {
                moveDist = touch.mousePos1.y;
                dragMove = false;
            }
            else if (touch.mousePhase == TouchPhase.Moved && list.transform.GetChildCount() > 4
                && Mathf.Abs(moveDist - touch.mousePos1.y) > 5)
            {
                if (touch.mousePos1.y < moveDist)
                {
                    if (list.transform.position.y < 1 + (list.transform.GetChildCount() - 4) * 0.16f)
                    {
                        if (Dragbar.transform.GetChild(0).transform.position.y >= 0.26f)
                        {
                            Dragbar.transform.GetChild(0).transform.localPosition = Dragbar.transform.GetChild(0).transform.localPosition + new Vector3(0, -0.02f, 0);
                        }
                        list.transform.position = list.transform.position + new Vector3(0, 0.03f, 0);
                    }
                }
                else
                {
                    if (list.transform.localPosition.y > 1)
                    {
                        list.transform.position = list.transform.position + new Vector3(0, -0.03f, 0);
                        if (Dragbar.transform.GetChild(0).transform.position.y <= 0.73f)
                            Dragbar.transform.GetChild(0).transform.localPosition = Dragbar.transform.GetChild(0).transform.localPosition + new Vector3(0, 0.02f, 0);
                    }
                }
                // Marks the touch as a scroll, so its release does not open a row's keyboard in
                // inputSth; the flag is cleared on the next Began.
                dragMove = true;
            }
        }
        inputSth();
        deleteInputBox();
    }

    public void inputSth()
    {
        // Releasing a touch on a row's placeholder opens the keyboard for that row, unless the
        // touch was a scroll; the first matching row wins.
        for (int i = 0; i < listCount; i++)
        {
            if (!dragMove && touch.mousePhase == TouchPhase.Ended && list.transform.GetChild(i).transform.GetChild(2).guiTexture.HitTest(touch.mousePos1))
            {
                keyboard = iPhoneKeyboard.Open(inputText);
                inputIndex = i;
                break;
            }
        }
        if (keyboard != null)
        {
            Roulette m = ScrollView.RoulettesList[ScrollView.RoulettesList.Count - 1] as Roulette;
            // Text up to 16 UTF-8 bytes is kept whole; longer text keeps only its first 8
            // characters.
            if (System.Text.Encoding.UTF8.GetByteCount(keyboard.text) <= 16)
                inputText = keyboard.text;
            else
                inputText = keyboard.text.Substring(0, Mathf.Min(8, keyboard.text.Length));
            if (keyboard.done && inputText != null)
            {
                // A hidden placeholder means the row already had a name, so the old name is
                // removed before the new one is added. This keeps one namesList entry per named
                // row.
                if (!list.transform.GetChild(inputIndex).transform.GetChild(2).GetComponent<GUITexture>().enabled)
                    m.namesList.Remove(list.transform.GetChild(inputIndex).transform.GetChild(0).GetComponent<GUIText>().text);
                list.transform.GetChild(inputIndex).transform.GetChild(2).GetComponent<GUITexture>().enabled = false;
                list.transform.GetChild(inputIndex).transform.GetChild(0).GetComponent<GUIText>().text = inputText;
                // Stores the name in the shared slot for this row, which deleteInputBox shifts
                // when rows are removed.
                ContrlScript.component[inputIndex] = inputText;
                m.namesList.Add(ContrlScript.component[inputIndex]);
                // inputText is cleared so the next row opens its keyboard empty.
                inputText = string.Empty;
                keyboard = null;
            }
        }
    }

    public void deleteInputBox()
    {
        // Rows can only be deleted while there are more than 2, and the loop stops at index 1, so
        // row 0 can never be deleted.
        if (listCount > 2)
        {
            for (int i = list.transform.GetChildCount() - 1; i >= 1; i--)
            {
                if (touch.mousePhase == TouchPhase.Ended && list.transform.GetChild(i).transform.GetChild(1)
                         .guiTexture.HitTest(touch.mousePos1))
                {
                    // Destroy takes effect after this frame, so the row's children can still be
                    // read below to remove its name.
                    Destroy(list.transform.GetChild(i).gameObject);
                    if (!list.transform.GetChild(i).transform.GetChild(2).guiTexture.enabled)
                        (ScrollView.RoulettesList[ScrollView.RoulettesList.Count - 1] as Roulette).namesList.Remove(list.transform.GetChild(i).transform.GetChild(0).guiText.text);
                    // Shifts the later slots left over the deleted one. For example, with length
                    // 10 and i = 3, elements 4..9 move to 3..8 and the last slot keeps its old
                    // value.
                    System.Array.Copy(ContrlScript.component, i + 1, ContrlScript.component, i, ContrlScript.component.Length - i - 1);
                    break;
                }
            }
        }

        //重新排序
        float y = list.transform.GetChild(0).transform.localPosition.y;
        float x = list.transform.GetChild(0).transform.localPosition.x;
        float z = list.transform.GetChild(0).transform.localPosition.z;

        for (int i = 0; i < list.transform.GetChildCount(); i++)
        {
            // Re-stacks every row 0.16 below the previous one, starting from row 0's position,
            // which closes the gap left by a deleted row.
            list.transform.GetChild(i).transform.localPosition = new Vector3(x,y-i*0.16f,z);
        }
        // With 4 or fewer rows nothing needs scrolling, so the list and the handle return to their
        // starting positions.
        if (listCount <= 4)
        {
            list.transform.position = new Vector3(0, 1, 0);
            Dragbar.transform.GetChild(0).transform.localPosition = new Vector3(0, 0.4f, 0);
        }
    }

    public void addInputBox()
    {
        // Caps the list at 10 rows.
        if (listCount < 10)
        {
            GameObject lastChild = list.transform.GetChild(list.transform.GetChildCount() - 1).gameObject;
            GameObject addclone = (GameObject)Instantiate(cloneInputBox, lastChild.transform.position, lastChild.transform.localRotation);
            addclone.transform.parent = list.transform;
            addclone.name = string.Empty + listCount;
            // A new row is placed 0.16 below the last one. Once that falls below local y -0.75,
            // the list is scrolled up by a row's height so the new row stays visible.
            addclone.transform.localPosition = addclone.transform.localPosition + new Vector3(0, -0.16f, 0);
            if (addclone.transform.localPosition.y < -0.75f)
            {
                list.transform.position = list.transform.position + new Vector3(0, 0.16f, 0);
                // The handle steps down 0.1 only while its world y is at least -0.4.
                if (Dragbar.transform.GetChild(0).transform.position.y >= -0.4f)
                    Dragbar.transform.GetChild(0).transform.localPosition = Dragbar.transform.GetChild(0).transform.localPosition + new Vector3(0, -0.1f, 0);
            }
            listCount = list.transform.GetChildCount();
        }
    }

    public bool inRect(Rect r)
    {
        // Uses strict comparisons, so touches exactly on the rectangle's edges count as outside.
        if (touch.mousePos1.x > r.x && touch.mousePos1.x < r.x + r.width &&
            touch.mousePos1.y > r.y && touch.mousePos1.
                                        y < r.y + r.height)
        {
            return true;
        }
        else
            return false;
    }
}
