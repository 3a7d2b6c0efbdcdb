/*
 * Spins a roulette wheel and, in template 6, a second wheel. The same component runs on both, and
 * each instance tells which it is by comparing its transform with the object named "2". Each
 * Update reads input through MyTouch, sets panel and arrow textures from ScrollView and
 * EditScenesScript1 state, rebuilds the sector markers when the sector count changes, labels them
 * from the static component arrays and maps the z angle to a sector. The start button torques both
 * rigidbodies and sets the static rotation flag. Once the main wheel slows enough, drag rises and
 * the popup shows Result, led in template 6 by SecondResult from the other instance.
 */
using UnityEngine;
using System.Collections;

public class ContrlScript : MonoBehaviour
{
 /// <summary>
 /// Sector count for the main wheel, read in Awake; it is static, so every instance sees the same
 /// value.
 /// </summary>
 public static int mainRoulette_Blocknumber = 2;
    /// <summary>
    /// Sector count used instead when this instance sits on the object named "2".
    /// </summary>
    public static int SecondRoulette_Blocknumber = 2;
    /// <summary>
    /// Current sector count; Update clamps it to 2..12 before using it.
    /// </summary>
    public int guaugeNum = 2;
	public GameObject guauges;
	public GameObject guaugeIns;
    public GameObject EmptyObject;
    private GameObject secondRoulette;
	/// <summary>
	/// Starts at 0 so that the first Update, where guaugeNum is at least 2, sees a change and
	/// builds the markers.
	/// </summary>
	private int guaugeNumOld = 0;
	/// <summary>
	/// Degrees per sector from integer division. For example, 7 sectors give 51, and the clamp in
	/// Update makes sector 6 span 306 to 360.
	/// </summary>
	private int oneAngle;
	private int index = 0;
    private int lastIndex; //记录切换
	/// <summary>
	/// Written only by touch(), as the sector under the pointer.
	/// </summary>
	private int touchedIndex = 0;
	/// <summary>
	/// Labels for the main wheel, one per sector, indexed by the sector found from the wheel angle.
	/// </summary>
	public  static string[] component = new string[14];
    /// <summary>
    /// Labels for the second wheel, read by the instance on object "2".
    /// </summary>
    public static string[] component2 = new string[8];
    public Texture[] Panel_texture;
    public Texture[] Arrow_texture;
    public Texture[] PanelModol;
    public Texture[] texture_en;
    public Texture[] Panel_texture_en;
    public GUITexture leave;
    public GUITexture start;
    public GUITexture window;
    public GUITexture removeAd;
    public GUITexture projectSelect;
    private string Result = string.Empty;
    /// <summary>
    /// Static so that the second wheel's instance can write it and the main wheel's instance can
    /// show it in the popup.
    /// </summary>
    private static string SecondResult = string.Empty;
    public AudioSource[] sounds;
    private int mainSpinForce; //存储随机数
    private int secondSpinForce; //存储随机数
    /// <summary>
    /// Set true by a start press. While it is set, the leave button does nothing and start adds no
    /// torque.
    /// </summary>
    public static bool rotation = false;
    /// <summary>
    /// Random 2..5; the main wheel counts as stopped once its angular speed falls below 0.1 times
    /// this value.
    /// </summary>
    private int randomStop;
    private bool English = false;
    MyTouch touchs; //自定义触碰
    LoadXMLScript xml; //解析
    private PopupWindow popupWindow;
    private Rect touchArea;
    private int selectId;
    private float positionX;
    private float positionY;
    private float distance;

    /// <summary>
    /// Picks the sector count before any Start runs: the main count by default, or the second count
    /// when this object is the one named "2".
    /// </summary>
    void Awake()
    {
        touchs = new MyTouch();
        guaugeNum = mainRoulette_Blocknumber;
        secondRoulette = GameObject.Find("2");
        if (secondRoulette != null)
        {
            if (this.transform == secondRoulette.transform)
            {
                guaugeNum = SecondRoulette_Blocknumber;
            }
        }
    }
 

    // Use this for initialization
 

    void Start()
    {
    	
        // Template 6 is the only template that shows the second wheel.
        if (ScrollView.Template_index == 6)
        {
        	
            secondRoulette.SetActiveRecursively(true);
        }
        else
        {
        	
            secondRoulette.SetActiveRecursively(false);
        }
    	
        if(ScrollView.selectDefine)//自定义大轮盘
        {
        	
            // Custom wheel: copies its names into component and takes the sector count from the
            // number of names.
            Roulette r=(Roulette)ScrollView.RoulettesList[ScrollView.ID-9];
            r.namesList.CopyTo(component);
            guaugeNum=r.namesList.Count;           
            // Style ids from 5 up point into RouletteTemplateList, and the stored number plus 5
            // indexes PanelModol. For example, styleId 6 with entry 2 at index 1 gives selectId 7.
            if (r.styleId >= 5)
            {
                int templateIndex = r.styleId - 5;
                selectId = int.Parse(EditScenesScript1.RouletteTemplateList[templateIndex].ToString())+5;
            }
            else
            { selectId = r.styleId; }
        }
        English = PlayerPrefs.GetInt("English_Open") == 1;
        // Both wheels get the same low drag so they coast after a spin.
        GetComponent<Rigidbody>().angularDrag = 0.7f;
        secondRoulette.transform.GetComponent<Rigidbody>().angularDrag = 0.7f;
    }
    /// <summary>
    /// Runs each frame in this order: input, textures, stop check, marker rebuild, labels, buttons,
    /// hiding, and then the sector lookup. Because the lookup comes last, the popup text is built
    /// from the Result of the previous frame.
    /// </summary>
    void Update()
    {  touchs.getMousePos();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
           Application.Quit(); //退出应用  
        }
        // Only the main wheel's instance swaps to the English textures. Replacing Panel_texture
        // makes the panel lookups below use the English set.
        if (English && this.transform != secondRoulette.transform)
        {
            projectSelect.transform.localPosition = new Vector3(0.2f, 0.01f, 0.01f);
            projectSelect.texture = texture_en[0];
            start.transform.GetChild(0).GetComponent<GUITexture>().texture = texture_en[1];
            Panel_texture = Panel_texture_en;
            removeAd.texture = texture_en[2];
        }
        // Style preview picks the panel from Panel_texture by template. In template 6 the main
        // wheel takes entry 7 and the second wheel entry 6.
        if (ScrollView.Rendering == true)
        {
            if (ScrollView.Template_index == 6)
            {
            	
                this.transform.GetChild(1).renderer.material.mainTexture = Panel_texture[ScrollView.Template_index + 1];
                secondRoulette.SetActiveRecursively(true);
                secondRoulette.transform.GetChild(1).renderer.material.mainTexture = Panel_texture[ScrollView.Template_index];
            }
            else
            {
                this.transform.GetChild(1).renderer.material.mainTexture = Panel_texture[ScrollView.Template_index];
            }
            // Template 4 hides the arrow, and template 6 uses arrow texture 4.
            if (ScrollView.Template_index == 4)
            {
            	
                GameObject.Find("arrow").renderer.enabled = false;
            }
            else if (ScrollView.Template_index == 6)
            {
            	
                GameObject.Find("arrow").renderer.material.mainTexture = Arrow_texture[4];
            }
            else
            {
            	
                GameObject.Find("arrow").renderer.material.mainTexture = Arrow_texture[ScrollView.Template_index];
            }
        }
        else if(ScrollView.selectDefine==true)//大轮盘样式选择
        {
           
            this.transform.GetChild(1).renderer.material.mainTexture = PanelModol[selectId];

       }
       else
        {
            // Otherwise the edited style picks the panel, with ids 5 and up mapped through
            // RouletteTemplateList in the same way as in Start.
            if (EditScenesScript1.Styleindex >= 5)//自定义
            {
                int templateIndex = EditScenesScript1.Styleindex - 5;
                this.transform.GetChild(1).renderer.material.mainTexture = PanelModol[int.Parse(EditScenesScript1.RouletteTemplateList[templateIndex].ToString())+5];
            }
            else
            {this.transform.GetChild(1).renderer.material.mainTexture = PanelModol[EditScenesScript1.Styleindex];
        }
        }


        if (this.transform != secondRoulette.transform)
        {
            if (rotation == true)
            {
                // Below the threshold, drag 10 halts both wheels quickly. This block runs again
                // every frame while rotation stays true and the speed stays low.
                if (this.rigidbody.angularVelocity.magnitude < 0.1 * randomStop)
                {
                    popupWindow = window.transform.GetComponent<PopupWindow>();
                    this.transform.rigidbody.angularDrag = 10f;
                    secondRoulette.transform.rigidbody.angularDrag = 10f;
                    // Outside template 4, WaitAndHide shows the popup 0.4 s later if it is still
                    // inactive. In template 4, rotation is cleared here and the popup's own sound
                    // plays at once.
                    if (ScrollView.Template_index != 4)
                    {
                        if (popupWindow.gameObject.active == false)
                        {
                            StartCoroutine(WaitAndHide(0.4f));
                        }
                    }
                    else
                    {
                        rotation = false;
                        if (SetScenesScript.is_Sound_on == true)
                        {
                            popupWindow.transform.GetComponent<AudioSource>().Play();
                        }
                    }
                    if (SetScenesScript.is_Sound_on == true)
                    {
                        sounds[0].Stop();
                    }

                    if (English)
                    {//显示结果
                        popupWindow.transform.GetChild(1).guiText.material.color = Color.black;
                        // Template 6 shows both wheels' results, with SecondResult first.
                        if (ScrollView.Template_index == 6)
                        {
                            popupWindow.transform.GetChild(1).guiText.text = "you select was ：  " + SecondResult + " " + Result;
                        }
                        else
                        {
                            popupWindow.transform.GetChild(1).guiText.text = "you select was ： " + Result;
                        }
                    }
                    else
                    {//显示结果
                        popupWindow.transform.GetChild(1).guiText.material.color = Color.black;
                        if (ScrollView.Template_index == 6)
                        {
                            popupWindow.transform.GetChild(1).guiText.text = "你选择的是：  " + SecondResult + Result;
                        }
                        else
                        {
                            popupWindow.transform.GetChild(1).guiText.text = "你选择的是： " + Result;
                        }
                    }
                }
            }
        }


        // The clamp keeps oneAngle a positive whole number, at least 30, and bounds the marker
        // count.
        if (guaugeNum < 2)
        {
            guaugeNum = 2;
        }
        if (guaugeNum > 12)
        {
            guaugeNum = 12;
        }

        // Old markers are destroyed and one marker per sector is placed, with marker i turned to
        // 360 - oneAngle*i. For example, 4 sectors give 0, 270, 180 and 90 degrees.
        if (guaugeNumOld != guaugeNum)
        {
        	
            int gaugeCount = guauges.transform.GetChildCount();
            for (int i = 0; i < gaugeCount; i++)
            {
                GameObject go = guauges.transform.GetChild(i).gameObject; //通过Transform的方式获取第i个子节点  	
                Destroy(go);
            }
            oneAngle = 360 / guaugeNum;
            for (int i = 0; i < guaugeNum; i++)
            {
            	
                GameObject go = (GameObject)Instantiate(guaugeIns, new Vector3(0, 0.25f, guauges.transform.position.z), new Quaternion(0, 0, 0, 0));
                go.transform.eulerAngles = new Vector3(0, 0, 360 - oneAngle * i);
                go.transform.parent = guauges.transform; //将克隆出来的刻度设置为guauges的子节点        	  		  	
            }
            guaugeNumOld = guaugeNum;
        }
		for(int i=0;i<guaugeNum;i++)//刻度上面显示文本
		{  
			
			//component:文本
			string temp=component[i] ?? string.Empty;
			GameObject go=guauges.transform.GetChild(i).gameObject; 
            // Outside template 4, labels longer than 6 are wrapped at every 7th position of the
            // growing string. For example, 14 characters give count 2, with breaks at index 7 and
            // then 14. The loop stops once j*7 passes the length.
            if (ScrollView.Template_index != 4)
            {//不是指针,文本显示中心放大
                int length = temp.Length;
                if (temp.Length > 6)
                {
                    int count = length / 6;
                    for (int j = 1; j < count + 1; j++)
                    {
                        if (j * 7 > temp.Length)
                        {
                            break;
                        }
                        temp = temp.Insert(j * 7, "\n");
                    }
                }
                // Turning the label half a sector back from 90 centres it in its sector; for
                // example, 72-degree sectors give 54. Wrapped labels, which count their breaks in
                // the length, then get scale (1,1,0).
                go.transform.GetChild(1).localRotation = Quaternion.Euler(new Vector3(0, 0, 90 - oneAngle / 2));
                if (temp.Length > 6)
                {
                    go.transform.GetChild(1).localScale = new Vector3(1, 1, 0);
                }
            }
			go.transform.GetChild(1).GetComponent<TextMesh>().text=temp;
		}   
		
		
		if (this.transform != secondRoulette.transform)
		{
            // Buttons react to a release inside their GUITexture, on the main wheel only. Leave,
            // when no spin runs, resets the ScrollView selection state, clears the labels and
            // loads scene 0.
            if ((touchs.mousePhase == TouchPhase.Ended && leave.HitTest(touchs.mousePos1) && rotation == false))
            {
                if (SetScenesScript.is_Sound_on == true)
                {
                    sounds[1].Play();
                }
                ScrollView.Rendering = false;
                ScrollView.selectDefine = false;
                ScrollView.create = false;

                ScrollView.Template_index = -1;

                ContrlScript.rotation = false;
                for (int i = 0; i < ContrlScript.component.Length; i++)
                {
                    ContrlScript.component[i] = string.Empty;
                }

                Application.LoadLevel(0);
            }
			else if (touchs.mousePhase == TouchPhase.Ended && leave.HitTest(touchs.mousePos1))
			{
                if (rotation == false)
                {
                    if (SetScenesScript.is_Sound_on == true)
                    {
                        sounds[1].Play();
                    }
                    ScrollView.Rendering = false;
                    ScrollView.selectDefine = false;
                    ScrollView.create = false;

                    ScrollView.Template_index = -1;

                    ContrlScript.rotation = false;
                    for (int i = 0; i < ContrlScript.component.Length; i++)
                    {
                        ContrlScript.component[i] = string.Empty;
                    }

                    Application.LoadLevel(0);
                }
			}
            else if (touchs.mousePhase == TouchPhase.Ended && start.HitTest(touchs.mousePos1))
            {
                // Values are drawn on each start press, but torque is applied only when no spin
                // runs. The main wheel gets 150 times 10..19, so 1500..2850, around Vector3.back,
                // and the second wheel gets 100 times 5..9 the other way.
                mainSpinForce = UnityEngine.Random.Range(10, 20);//随机数
                randomStop = UnityEngine.Random.Range(2, 6); 
                    if (rotation == false)
                    {
                        this.transform.GetComponent<Rigidbody>().angularDrag = 0.7f;
                        // Raising maxAngularVelocity keeps the spin from being capped at the
                        // rigidbody's lower default limit.
                        this.rigidbody.maxAngularVelocity = 99f;
                        this.rigidbody.AddRelativeTorque(Vector3.back * (150 * mainSpinForce));
                        secondSpinForce = UnityEngine.Random.Range(5, 10);//随机数
                        secondRoulette.transform.GetComponent<Rigidbody>().angularDrag = 0.7f;
                        secondRoulette.rigidbody.maxAngularVelocity = 99f;
                        secondRoulette.transform.GetComponent<Rigidbody>().AddRelativeTorque(-Vector3.back * (100 * secondSpinForce));
                        rotation = true;
                    }
            }
             else if(touchs.mousePhase==TouchPhase.Ended&&removeAd.HitTest(touchs.mousePos1))
            {
                ScrollView.Rendering = false;
                ScrollView.selectDefine = false;
                ScrollView.create = false;
                ScrollView.Template_index = -1;
                ContrlScript.rotation = false;
                Application.LoadLevel("ShopSecnes");
        }}
		// While a style is being chosen, the labels and each marker's child 0 are hidden. The
		// second wheel's instance refills its labels from component2.
		if (ScrollView.Rendering == true)//选择样式时候,刻度文本隐藏
        {
            int gaugeCount = guauges.transform.GetChildCount();
            for (int i = 0; i < gaugeCount; i++)
            {
                GameObject go = guauges.transform.GetChild(i).gameObject;
                go.transform.GetChild(1).GetComponent<TextMesh>().text = component[i];
                go.transform.GetChild(1).GetComponent<TextMesh>().renderer.enabled = false;
                GameObject go2 = guauges.transform.GetChild(i).gameObject;
                go2.transform.GetChild(0).renderer.enabled = false;
            }
            if (this.transform == secondRoulette.transform)
            {
                for (int i = 0; i < gaugeCount; i++)
                {
                    GameObject go = guauges.transform.GetChild(i).gameObject;
                    go.transform.GetChild(1).GetComponent<TextMesh>().text = component2[i];
                    go.transform.GetChild(1).GetComponent<TextMesh>().renderer.enabled = false;
                    GameObject go2 = guauges.transform.GetChild(i).gameObject;
                    go2.transform.GetChild(0).renderer.enabled = false;
                }

            }

        }
		// The sector is floor(angle / oneAngle), clamped to the last sector; for example, 5
		// sectors at 200 degrees give 2.
		Vector3 gotAngle = this.transform.localEulerAngles;
		index = Mathf.Min(Mathf.FloorToInt(gotAngle.z / oneAngle), guaugeNum - 1);
        // Each sector change on the main wheel plays the tick sound.
        if (index != lastIndex && this.transform != secondRoulette.transform)
        {
            if (SetScenesScript.is_Sound_on == true)
            {
                sounds[0].Play();
            }
        }
        lastIndex = index;
		Result = component[index];
		// On the second wheel's instance, the same lookup fills the static SecondResult from
		// component2.
		if (this.transform == secondRoulette.transform)
		{
			Vector3 gotAngle2 = this.secondRoulette.transform.localEulerAngles;
			index = Mathf.FloorToInt(gotAngle2.z / oneAngle);
			SecondResult = component2[index];
		}	
	}


	/// <summary>
	/// True when the last pointer position lies strictly inside r; points on an edge count as
	/// outside.
	/// </summary>
	public bool inRect(Rect r)
	{
		if (touchs.mousePos1.x > r.x && touchs.mousePos1.x < r.x + r.width &&
		    touchs.mousePos1.y > r.y && touchs.mousePos1.y < r.y + r.height)
			return true;
		else
			return false;
	}

	/// <summary>
	/// A ray of up to 10 units must hit this wheel's collider. A temporary EmptyObject copy at the
	/// hit point gives a direction from EmptyObject, and its angle to the wheel's up axis picks the
	/// sector.
	/// </summary>
	void touch ()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit ();
		if (Physics.Raycast (ray ,out  hit,10f) && hit.collider == this.collider) {
			Vector3 emptyPos = new Vector3 (hit.point.x, hit.point.y, EmptyObject.transform.position.z);
			if (Input.GetMouseButton (0) || Input.touchCount > 0) {
				GameObject go = (GameObject)Instantiate (EmptyObject, emptyPos, new Quaternion (0, 0, 0, 0)); 
				Vector3 goFoward = go.transform.position - EmptyObject.transform.position;
				Vector3 up = this.transform.up;
				float angle = Vector3.Angle (goFoward, up);
				// Vector3.Angle returns only 0..180, so hits left of the marker holder become 360
				// - angle. For example, 100 becomes 260, which is sector 3 with 72-degree sectors.
				if (go.transform.position.x < guauges.transform.position.x) {
					angle = 360 - angle;
				}
				Destroy (go); // 销毁go 
				index = Mathf.Min((int)angle / oneAngle, guaugeNum - 1);
				touchedIndex = index;
				} 
			} 
		}
	
	
	/// <summary>
	/// Activates the popup and its children after waitTime seconds.
	/// </summary>
	IEnumerator WaitAndHide(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        popupWindow.gameObject.SetActiveRecursively( true);
    }
}
