/*
 * Builds every scene of the project in code. Register pairs each level name with a builder method.
 * Each builder creates that level's objects through the small helpers at the end, then stores them
 * in the fields of the level's script component. Obj parents and places every object. Gui, Label,
 * Mesh, Box and Sound each add one component to a fresh object and fill it in. Some objects, such
 * as the saved menu entry and the wheel's gauge, are passed to Player.Prefab and also stored in a
 * script field.
 */
using UnityEngine;

namespace Example
{
    // The project's scenes, as the host builds them: each level's objects, laid out on a 320 x 480 screen so
    // that nothing a user taps overlaps; textures and sounds are blank placeholders with a name.
    public static class Levels
    {
        /// <summary>
        /// Count of the extra panel styles. It sizes MakeWheel's panelMaterial, the extra part of
        /// each wheel's PanelModol and the list that MoreStyles lays out, so those three stay in
        /// step when it changes.
        /// </summary>
        public const int ExtraStyles = 3;

        /// <summary>
        /// Each level name is paired with the method that builds it, and the builders below number
        /// these levels 0 to 6 in this same order.
        /// </summary>
        public static void Register()
        {
            Player.AddLevel("SelectModol", Menu);
            Player.AddLevel("EditScenes1", MakeWheel);
            Player.AddLevel("EditScenes2", WheelItems);
            Player.AddLevel("Roulette", Wheel);
            Player.AddLevel("MoreTemplate", MoreStyles);
            Player.AddLevel("SetScenes", Settings);
            Player.AddLevel("ShopSecnes", Shop);
        }

        // Level 0: the menu of nine built-in wheels, three by three, and the user's own after them.
        static void Menu()
        {
            var camera = Cam(1, -1);
            var camera2 = Obj("camera2");
            camera2.AddComponent<Camera>();
            camera2.active = false;
            var list = Obj("List");
            // Entry i sits in column i % 3 and row -(i / 3), one unit apart. Entry 7 lands at (1,
            // -2), so the nine entries fill a three by three grid under the list.
            for (int i = 0; i < 9; i++)
            {
                var entry = Obj(i.ToString(), list.transform, i % 3, -(i / 3));
                Box(entry, 0.8f, 0.8f);
                Mesh("title", entry.transform, 0, 0, 0, null);
            }
            // The saved entry is built once at the origin, with the same 0.8 box as the built-in
            // entries, and is stored as the scroll view's AddObject.
            var saved = Obj("entry");
            Box(saved, 0.8f, 0.8f);
            var name = Obj("name", saved.transform);
            name.AddComponent<TextMesh>();
            name.AddComponent<MeshRenderer>();
            Player.Prefab(saved);
            // The notice is centred on the screen. On a 320 x 480 screen its 240 x 200 inset spans
            // (40, 140) to (280, 340). Its children are placed relative to it, so ok at (0, -0.3)
            // lands at 0.2 of the screen height.
            var notice = Gui("notice", 0.5f, 0.5f, "notice_window", null, 240, 200);
            Gui("close", 0.4f, 0.28f, null, notice.transform, 40, 30);
            // The label's colour comes from a changeGUITextColor component added to it, not from
            // the label itself.
            Label("text", 0, 0.05f, "", notice.transform).gameObject.AddComponent<changeGUITextColor>().myColor = new Color(0.9f, 0.3f, 0.1f, 1);
            Gui("frame", 0, -0.05f, "notice_frame", notice.transform, 200, 40);
            Gui("ok", 0, -0.3f, null, notice.transform);
            // ScrollView pages the list by its own x: 4, the width of a page of three columns.
            var menu = Obj("ScrollView", null, 4, 0).AddComponent<ScrollView>();
            menu.mainCamera = camera;
            menu.camera2 = camera2;
            menu.AddObject = saved;
            menu.guiTexture = notice;
            menu.setButton = Gui("setButton", 0.12f, 0.1f, "set", null, 50, 30);
            menu.removeAd = Gui("removeAd", 0.88f, 0.93f, null, null, 50, 30);
            menu.title = Gui("title", 0.5f, 0.93f, null, null, 120, 40);
            menu.titleTips = Gui("titleTips", 0.5f, 0.85f, null, null, 200, 20);
            // Nine titles per language, menu_en_0 to menu_en_8, one for each built-in entry.
            menu.modolTitle_EN = Numbered("menu_en_", 9);
            menu.modolTitle_ZH = Numbered("menu_zh_", 9);
            // Six textures in the order given, with English before Chinese for each of title, tips
            // and removeAd.
            menu.tilte_nameTexture = Textures("title_en", "title_zh", "tips_en", "tips_zh", "removeAd_en", "removeAd_zh");
            menu.audio = new[] { Sound("click") };
            menu.AD = Obj("AD");
        }

        // Level 1: a name and a panel style for a new wheel.
        static void MakeWheel()
        {
            Cam(0, 0);
            var list = Obj("List");
            // Five built-in styles, style_0 to style_4, sit one unit apart along x with a 1 x 1
            // box each, so neighbouring boxes touch but do not overlap.
            for (int i = 0; i < 5; i++)
                Box(Mesh(i.ToString(), list.transform, i, 0, 0, "style_" + i).gameObject, 1, 1);
            var style = Obj("style");
            style.AddComponent<MeshRenderer>();
            Box(style, 1, 1);
            Player.Prefab(style);
            // The edit panel sits at z -2, between the camera at z -10 and the style boxes at z 0,
            // and its thin 4 x 2 box covers x -2 to 2 and y -1 to 1. A camera ray reaches it at
            // about 7.95 against 9.5 for a style box, so where they overlap the nearest-hit
            // raycast picks the panel.
            var edit = Obj("EditScenes", null, 0, 0, -2);
            Box(edit, 4, 2).size.z = 0.1f;
            var script = edit.AddComponent<EditScenesScript1>();
            script.AddObject = style;
            script.moreButton = Gui("moreButton", 0.8f, 0.2f, "more_button");
            Gui("label", 0, 0, "more_zh", script.moreButton.transform);
            script.back = Gui("back", 0.12f, 0.93f, "back", null, 50, 30);
            script.next = Gui("next", 0.88f, 0.93f, "next", null, 50, 30);
            script.input = Gui("input", 0.5f, 0.8f, "input_box", null, 200, 40);
            Gui("hint", 0, 0, "name_hint", script.input.transform, 200, 40);
            Label("text", 0, 0, "", script.input.transform);
            script.title = Gui("title", 0.5f, 0.93f, "title1_zh", null, 120, 40);
            script.texture_en = Textures("title1_en", "more_en");
            // With ExtraStyles at 3 this gives extra_0 to extra_2, the same names Wheel gives to
            // the last entries of PanelModol and MoreStyles gives to its meshes.
            script.panelMaterial = Numbered("extra_", ExtraStyles);
            script.audio = new[] { Sound("click") };
        }

        // Level 2: the items of the new wheel, an input box each.
        static void WheelItems()
        {
            var list = Obj("InputList", null, 0, 1);
            // Two boxes to start with, at y -0.2 and -0.36 below the list at y 1. They therefore
            // appear at 0.8 and 0.64 of the screen height, 0.16 apart.
            for (int i = 0; i < 2; i++)
                InputBox(i.ToString(), list.transform, -0.2f - 0.16f * i);
            var script = Obj("EditScenes2").AddComponent<EditScenesScript2>();
            // The template box is built at y 0 like the others, with its own text, delete and hint
            // children, and is stored as cloneInputBox.
            script.cloneInputBox = Player.Prefab(InputBox("box", null, 0));
            script.LastStep = Gui("LastStep", 0.15f, 0.05f, "last_step");
            script.NextStep = Gui("NextStep", 0.85f, 0.05f, "next_step");
            script.AddItem = Gui("AddItem", 0.5f, 0.15f, "add_item");
            Gui("label", 0, 0, "additem_zh", script.AddItem.transform);
            script.Dragbar = Gui("Dragbar", 0.95f, 0.2f, "dragbar", null, 10, 300);
            // Replacing the centred inset puts the bar's bottom edge at its position. The bar
            // therefore rises 300 pixels from 0.2 of the screen height instead of being centred
            // there.
            script.Dragbar.pixelInset = new Rect(-5, 0, 10, 300);
            Gui("thumb", 0, 0.4f, "drag_thumb", script.Dragbar.transform, 16, 60);
            script.touchArea = Gui("touchArea", 0.45f, 0.6f, null, null, 290, 300);
            script.title = Gui("title", 0.5f, 0.95f, "title2_zh", null, 120, 30);
            script.texture_en = Textures("title2_en", "item_hint_en", "additem_en");
            script.audio = Sound("click");
        }

        /// <summary>
        /// Builds one item row at x 0.45 and the given y, with a text label, a delete button and a
        /// hint. The root is returned so that WheelItems can store one as its template.
        /// </summary>
        static GameObject InputBox(string name, Transform parent, float y)
        {
            var box = Obj(name, parent, 0.45f, y);
            Label("text", -0.15f, 0, "", box.transform);
            Gui("delete", 0.35f, 0, "delete", box.transform, 30, 30);
            Gui("hint", 0, 0, "item_hint", box.transform, 160, 40);
            return box;
        }

        // Level 3: the wheel, the second wheel "2" in front of it, the pointer and the result window.
        static void Wheel()
        {
            Cam(0, 0);
            var gauge = Obj("guauge");
            Mesh("divider", gauge.transform, 0, 0.6f, 0, "divider");
            // The text floats at y 1.2, above the divider at 0.6, and sits 0.1 nearer the camera
            // than the gauge's origin.
            var text = Obj("text", gauge.transform, 0, 1.2f, -0.1f);
            text.AddComponent<TextMesh>();
            text.AddComponent<MeshRenderer>();
            text.AddComponent<change3DTextColor>().myColor = new Color(0.2f, 0.2f, 0.6f, 1);
            // The gauge is kept as a template. Each wheel's script receives it as guaugeIns, next
            // to the empty guauges object placed 0.1 in front of that wheel.
            Player.Prefab(gauge);
            var wheel = Obj("wheel");
            // Object 2 sits half a unit nearer the camera than wheel, and both are centred on the
            // origin. The arrow at y 2.2 and z -1 is nearer still.
            var second = Obj("2", null, 0, 0, -0.5f);
            Mesh("arrow", null, 0, 2.2f, -1, "arrow");
            var window = Gui("window", 0.5f, 0.5f, "result_window", null, 240, 160);
            window.gameObject.AddComponent<AudioSource>();
            Gui("again", -0.2f, -0.1f, "again", window.transform);
            Label("text", 0, 0.05f, "", window.transform);
            Gui("frame", 0, 0.05f, "result_frame", window.transform, 200, 60);
            Gui("back", 0.2f, -0.1f, "back", window.transform);
            var popup = window.gameObject.AddComponent<PopupWindow>();
            popup.gameobject1 = wheel;
            popup.gameobject2 = second;
            var start = Gui("start", 0.5f, 0.1f, "start", null, 80, 50);
            Gui("label", 0, 0, "start_zh", start.transform, 80, 50);
            var leave = Gui("leave", 0.12f, 0.93f, "leave", null, 50, 30);
            var removeAd = Gui("removeAd", 0.88f, 0.93f, "removeAd_zh", null, 50, 30);
            var projectSelect = Gui("projectSelect", 0.5f, 0.93f, "project_zh", null, 120, 40);
            var sounds = new[] { Sound("tick"), Sound("click") };
            // Both wheels get the same setup: a Rigidbody, a ContrlScript, a guauges child and a
            // panel. They also get the same buttons, window and sounds array, which are shared
            // rather than built twice.
            foreach (var go in new[] { wheel, second })
            {
                go.AddComponent<Rigidbody>();
                var script = go.AddComponent<ContrlScript>();
                script.guauges = Obj("guauges", go.transform, 0, 0, -0.1f);
                Mesh("panel", go.transform, 0, 0, 0, null);
                script.guaugeIns = gauge;
                // Eight panel textures per language and six arrows, each named as its prefix plus
                // its index.
                script.Panel_texture = Numbered("panel_", 8);
                script.Panel_texture_en = Numbered("panel_en_", 8);
                script.Arrow_texture = Numbered("arrow_", 6);
                // Eight styles while ExtraStyles is 3. Indices 0 to 4 take style_0 to style_4 and
                // indices 5 to 7 take extra_0 to extra_2, so index 6 gives extra_1.
                script.PanelModol = new Texture[5 + ExtraStyles];
                for (int i = 0; i < script.PanelModol.Length; i++)
                    script.PanelModol[i] = new Texture(i < 5 ? "style_" + i : "extra_" + (i - 5));
                script.texture_en = Textures("project_en", "start_en", "removeAd_en");
                script.leave = leave;
                script.start = start;
                script.window = window;
                script.removeAd = removeAd;
                script.projectSelect = projectSelect;
                script.sounds = sounds;
            }
        }

        // Level 4: the extra panel styles.
        static void MoreStyles()
        {
            Cam(0, 0);
            var list = Obj("listObj");
            for (int i = 0; i < ExtraStyles; i++)
                Box(Mesh(i.ToString(), list.transform, (i - 1) * 1.2f, 0, 0, "extra_" + i).gameObject, 0.8f, 0.8f);
            var window = Gui("window", 0.5f, 0.5f, "more_window", null, 240, 160);
            Gui("cancel", -0.2f, -0.2f, "cancel", window.transform);
            Label("text", 0, 0.1f, "", window.transform);
            Gui("frame", 0, 0.1f, "more_frame", window.transform, 200, 40);
            Gui("confirm", 0.2f, -0.2f, "confirm", window.transform);
            var script = Obj("MoreTemplate").AddComponent<MoreTemplate>();
            script.listObj = list;
            script.windowsTexture = window;
            script.pageSelected = Gui("pageSelected", 0.5f, 0.15f, "page_dot", null, 10, 10);
            script.back = Gui("back", 0.12f, 0.93f, "back", null, 50, 30);
            script.title = Gui("title", 0.5f, 0.93f, "more_title_zh", null, 120, 40);
            script.title_en = new Texture("more_title_en");
            script.audio = new[] { Sound("click"), Sound("page") };
        }

        // Level 5: sound and language.
        static void Settings()
        {
            var script = Obj("SetScenes").AddComponent<SetScenesScript>();
            script.back = Gui("back", 0.12f, 0.93f, "back", null, 50, 30);
            script.Title = Gui("Title", 0.5f, 0.93f, null, null, 120, 40);
            script.content = Gui("content", 0.35f, 0.5f, null, null, 160, 200);
            script.check_soundEffect = Gui("check_soundEffect", 0.8f, 0.6f, null, null, 40, 40);
            script.check_ZH = Gui("check_ZH", 0.8f, 0.45f, null, null, 40, 40);
            script.check_En = Gui("check_En", 0.8f, 0.35f, null, null, 40, 40);
            // Four textures, with the English title and content before the Chinese ones. Each
            // two-texture switch array puts on or chosen first, then off or not chosen.
            script.texture_en = Textures("set_title_en", "set_content_en", "set_title_zh", "set_content_zh");
            script.sound_switch = Textures("sound_on", "sound_off");
            script.langue_switch = Textures("language_chosen", "language_not_chosen");
            script.audio = new[] { Sound("click"), Sound("switch") };
        }

        // Level 6: the shop, which sells "remove ads".
        static void Shop()
        {
            var script = Obj("Shop").AddComponent<ShopScript>();
            script.back = Gui("back", 0.12f, 0.93f, "back", null, 50, 30);
            // The scroll bar keeps its centred inset, so it runs from 150 pixels below to 150
            // pixels above half the screen height.
            script.scrollview = Gui("scrollview", 0.95f, 0.5f, "scroll_bar", null, 10, 300);
            Gui("thumb", 0, 0.2f, "scroll_thumb", script.scrollview.transform, 16, 60);
            script.title = Gui("title", 0.5f, 0.93f, "shop_title_zh", null, 120, 40);
            script.texture_en = new Texture("shop_title_en");
            script.leavingsNmber = Label("leavingsNmber", 0.5f, 0.85f, "0");
            script.reloadTexture = Gui("reloadTexture", 0.88f, 0.93f, "reload_button", null, 60, 30);
            Label("text", 0, 0, "恢复购买", script.reloadTexture.transform);
            script.waitMonent = Gui("waitMonent", 0.5f, 0.5f, "waiting", null, 80, 80);
            // The list's children are placed relative to (0.5, 0.55). The item lands at 0.65 high,
            // the price at the list's own point, and the buy button at (0.7, 0.35).
            script.list = Obj("list", null, 0.5f, 0.55f);
            Gui("item", 0, 0.1f, "remove_ad_item", script.list.transform, 200, 60);
            Label("price", 0, 0, "¥6", script.list.transform);
            Gui("buy", 0.2f, -0.2f, "buy", script.list.transform);
            script.audio = Sound("click");
        }

        /// <summary>
        /// The parent is set before localPosition because assigning a parent keeps the world
        /// position. Setting the position last makes x, y and z relative to the parent, or world
        /// values for a root.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// The camera sits at z -10, behind every object the levels place between z -2 and 0. Its
        /// orthographic size of 3 shows six units of height.
        /// </summary>
        static GameObject Cam(float x, float y)
        {
            var go = Obj("Main Camera", null, x, y, -10);
            go.AddComponent<Camera>().orthographicSize = 3;
            return go;
        }

        // A GUI element centred on (x, y), a fraction of the screen (relative to its parent's).
        static GUITexture Gui(string name, float x, float y, string texture, Transform parent = null, float width = 60, float height = 40)
        {
            var g = Obj(name, parent, x, y).AddComponent<GUITexture>();
            g.texture = texture == null ? null : new Texture(texture);
            g.pixelInset = new Rect(-width / 2, -height / 2, width, height);
            return g;
        }

        static GUIText Label(string name, float x, float y, string text, Transform parent = null)
        {
            var t = Obj(name, parent, x, y).AddComponent<GUIText>();
            t.text = text;
            return t;
        }

        static MeshRenderer Mesh(string name, Transform parent, float x, float y, float z, string texture)
        {
            var r = Obj(name, parent, x, y, z).AddComponent<MeshRenderer>();
            // A null texture leaves the material without one, as with the menu titles and the
            // wheel panels.
            r.material.mainTexture = texture == null ? null : new Texture(texture);
            return r;
        }

        /// <summary>
        /// Depth is always 1. A caller that needs another depth sets size.z on the result, as
        /// MakeWheel does for its thin panel.
        /// </summary>
        static BoxCollider Box(GameObject go, float width, float height)
        {
            var box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(width, height, 1);
            return box;
        }

        /// <summary>
        /// Each call makes a new root object named after the sound, so two levels that both ask for
        /// click get separate sources.
        /// </summary>
        static AudioSource Sound(string name) => Obj(name).AddComponent<AudioSource>();

        static Texture[] Textures(params string[] names) => System.Array.ConvertAll(names, n => new Texture(n));

        /// <summary>
        /// Names run from the prefix plus 0 up to the prefix plus count - 1, so Numbered("panel_",
        /// 8) gives panel_0 to panel_7. A count of 0 gives an empty array.
        /// </summary>
        static Texture[] Numbered(string prefix, int count)
        {
            var textures = new Texture[count];
            for (int i = 0; i < count; i++) textures[i] = new Texture(prefix + i);
            return textures;
        }
    }
}
