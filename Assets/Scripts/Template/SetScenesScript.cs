/*
 * Runs the settings screen. Every frame it mirrors the saved English_Open preference into the
 * title, content and language-button textures. On a touch release it handles the back button, a
 * sound toggle kept in the static is_Sound_on, and two language buttons that write English_Open as
 * 0 or 1. ScrollView reads English_Open in its Start, and other screens check is_Sound_on before
 * playing sounds.
 */
using UnityEngine;
using System;

public class SetScenesScript : MonoBehaviour
{
    public static bool is_Sound_on = true;
    public static bool English = false;
    public GUITexture back;
    public GUITexture check_soundEffect;
    public GUITexture check_ZH;
    public GUITexture check_En;
    public Texture[] texture_en;
    public Texture[] sound_switch;
    public Texture[] langue_switch;
    public GUITexture Title;
    public GUITexture content;
    public AudioSource[] audio;
    private Boolean changeLanguage = false;
    MyTouch touch;
	
	// Use this for initialization
	void Start ()
    {
        touch = new MyTouch();
	}
	
	// Update is called once per frame
	void Update ()
    {
        touch.getMousePos();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();

        }
        // Reread every frame, so a language tap shows up on the next frame; a missing key gives 0,
        // which means Chinese.
        if (PlayerPrefs.GetInt("English_Open") == 1)
        {
            English = true;
        }
        else
        {
            English = false;
        }
        if (English)
        {
            Title.GetComponent<GUITexture>().texture = texture_en[0];
            content.GetComponent<GUITexture>().texture = texture_en[1];
            check_En.GetComponent<GUITexture>().texture = langue_switch[0];
            check_ZH.GetComponent<GUITexture>().texture = langue_switch[1];
            // changeLanguage tracks the language on screen, so each language button writes the
            // preference only when it switches away from the current one.
            changeLanguage = true;
        }
        else
        {
            Title.GetComponent<GUITexture>().texture = texture_en[2];
            content.GetComponent<GUITexture>().texture = texture_en[3];
            check_En.GetComponent<GUITexture>().texture = langue_switch[1];
            check_ZH.GetComponent<GUITexture>().texture = langue_switch[0];
        }
        // Only one button is handled per release, checked in the order back, sound, Chinese,
        // English.
        if (touch.mousePhase == TouchPhase.Ended)
        {
            if (back.HitTest(touch.mousePos1))
            {
                if (is_Sound_on)
                {
                    audio[0].Play();
                }
                Application.LoadLevel(0);
            }
            else if (check_soundEffect.HitTest(touch.mousePos1))
            {
                if (is_Sound_on)
                {
                    check_soundEffect.GetComponent<GUITexture>().texture = sound_switch[1];
                    // The click plays before sound is switched off, so it is heard when turning
                    // sound off but not when turning it on.
                    audio[1].Play();
                    is_Sound_on = false;
                }
                else
                {
                    check_soundEffect.GetComponent<GUITexture>().texture = sound_switch[0];
                    is_Sound_on = true;
                }
            }
            else if (check_ZH.HitTest(touch.mousePos1))
            {
                if (is_Sound_on)
                {
                    audio[1].Play();
                }
                if (changeLanguage)
                {
                    check_ZH.GetComponent<GUITexture>().texture = langue_switch[0];
                    check_En.GetComponent<GUITexture>().texture = langue_switch[1];
                    changeLanguage = false;
                    PlayerPrefs.SetInt("English_Open", 0);
                }
            }
            else if (check_En.HitTest(touch.mousePos1))
            {
                if (is_Sound_on)
                {
                    audio[1].Play();
                }
                if (!changeLanguage)
                {
                    check_En.GetComponent<GUITexture>().texture = langue_switch[0];
                    check_ZH.GetComponent<GUITexture>().texture = langue_switch[1];
                    changeLanguage = true;
                    PlayerPrefs.SetInt("English_Open", 1);
                }
            }
        }
        // Resyncing the icon every frame keeps it right on entry, because is_Sound_on is static
        // and keeps its value across scene loads.
        if (is_Sound_on)
        {
            check_soundEffect.GetComponent<GUITexture>().texture = sound_switch[0];
        }
        else
        {
            check_soundEffect.GetComponent<GUITexture>().texture = sound_switch[1];
        }
    }
}
