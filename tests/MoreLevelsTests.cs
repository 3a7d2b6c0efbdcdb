/*
 * Tests the extra-style screen, the language and sound settings, and the shop, through taps on a
 * fresh run. Store answers only after a delay, so a wait of two seconds follows each purchase or
 * restore. Unless a test calls MarkPaid, a purchase fails and a restore restores nothing. One test
 * reads a second Run on the first run's folder, to see what a choice leaves behind.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MoreLevelsTests
    {
        [Fact]
        public void An_extra_style_is_added_saved_and_gives_a_new_wheel_its_panel()
        {
            using var run = new Run();
            run.Do("tap List/0", "tap moreButton");
            var dot = Run.Find("pageSelected").transform.localPosition;
            // Dragging the style list one way and back plays no page sound and leaves the page dot
            // where it was.
            Assert.DoesNotContain("sound page", run.Do("drag listObj/1 60 0", "wait 1", "drag listObj/1 -60 0", "wait 1"));
            Assert.Equal(dot, Run.Find("pageSelected").transform.localPosition);
            Assert.Contains("window/text \" 是否确定新增 ?\"", run.Do("tap listObj/1"));
            // Confirming returns to level 1 with the style added as List/5, and writes item 1 to
            // Template.xml.
            Assert.StartsWith("level 1", run.Do("tap window/confirm"));
            Assert.Equal("extra_1", Run.Find("List/5").renderer.material.mainTexture.name);
            Assert.Contains("<Item name=\"1\" />", File.ReadAllText(Path.Combine(run.data, "Template.xml")));
            // Picking the same style again shows the already-chosen text instead of the confirm
            // text.
            Assert.Contains("window/text \" 您已选择\"", run.Do("tap moreButton", "tap listObj/1"));

            run.Do("tap window/cancel", "tap back", "wait 1");
            // Three -60 drags reach the added style in the editor.
            for (int i = 0; i < 3; i++) run.Do("drag EditScenes -60 0", "wait 1");
            Assert.Contains("wheel/panel [extra_1]", MakeWheelTests.Make(run, "x", "a", "b"));
        }

        [Fact]
        public void A_chosen_style_stays_chosen_in_a_later_run()
        {
            using var first = new Run();
            first.Do("tap List/0", "tap moreButton", "tap listObj/2", "tap window/confirm");
            Run.NoExceptions();

            using var run = new Run(first.data);
            Assert.Contains("window/text \" 您已选择\"", run.Do("tap List/0", "tap moreButton", "tap listObj/2"));
            run.Do("tap window/confirm", "tap back");
            // The choice read from the first run's files gives the style list six entries.
            Assert.Equal(6, Run.Find("List").transform.childCount);
        }

        [Fact]
        public void English_is_followed_everywhere_and_Chinese_turns_it_back()
        {
            using var run = new Run();
            Assert.Contains("Title [set_title_en]", run.Do("tap setButton", "tap check_En"));
            string menu = run.Do("tap back");
            Assert.Contains("title [title_en]", menu);
            Assert.Contains("List/1/title [menu_en_1]", menu);
            string[] drinking = { "one small sip", "pass this turn", "half a glass", "one glass", "one big sip", "one bottle", "three glasses", "half a bottle" };
            string screen = run.Do("tap List/2", "tap start", "wait 20");
            // Eight blocks of 45 degrees: a rest at 100 degrees gives block 2, "half a glass".
            int under = (int)(Run.Find("wheel").transform.localEulerAngles.z / 45);
            Assert.Contains("window/text \"you select was ： " + drinking[under] + "\"", screen);
            Assert.Contains("title [title1_en]", run.Do("tap window/back", "tap List/0"));

            Assert.Contains("title [title_zh]", run.Do("tap back", "tap setButton", "tap check_ZH", "tap back"));
            // Switching back to Chinese stores 0 again.
            Assert.Equal(0, PlayerPrefs.GetInt("English_Open"));
        }

        [Fact]
        public void No_sound_plays_while_sound_is_off()
        {
            using var run = new Run();
            Assert.Contains("check_soundEffect [sound_off]", run.Do("tap setButton", "tap check_soundEffect"));
            int played = Player.sounds.Count;
            // Spins, results, leaving and the menu all run with sound off, and the count must not
            // grow.
            run.Do("tap back", "tap List/1", "tap start", "wait 20", "tap window/again", "tap leave",
                "tap List/6", "tap start", "wait 20", "tap leave", "tap List/0", "tap back");
            Assert.Equal(played, Player.sounds.Count);
            run.Do("tap setButton", "tap check_soundEffect", "tap back");
            Assert.True(Player.sounds.Count > played);
        }

        [Fact]
        public void The_unpaid_shop_shows_and_hides_the_wait_sign_restores_nothing_and_scrolls()
        {
            using var run = new Run();
            Assert.StartsWith("level 6", run.Do("tap removeAd"));
            // Buying shows the wait sign. The unpaid answer then hides it and stays on level 6.
            Assert.Contains("waitMonent [waiting]", run.Do("tap list/buy"));
            string screen = run.Do("wait 2");
            Assert.StartsWith("level 6", screen);
            Assert.DoesNotContain("waitMonent", screen);
            Assert.StartsWith("level 6", run.Do("tap reloadTexture", "wait 2"));
            // Neither the failed purchase nor the empty restore sets DeleteAD.
            Assert.Equal(0, PlayerPrefs.GetInt("DeleteAD"));
            var thumb = Run.Find("scrollview/thumb").transform;
            float y = thumb.position.y;
            // Dragging the thumb down 40 pixels moves it lower in world space.
            run.Do("drag scrollview/thumb 0 -40");
            Assert.True(thumb.position.y < y);
            Assert.StartsWith("level 0", run.Do("tap back"));
            run.Do("tap List/1");
            Assert.StartsWith("level 6", run.Do("tap removeAd"));
        }

        [Fact]
        public void A_product_the_test_marks_paid_is_bought_and_restored()
        {
            using var run = new Run();
            // Once the product is marked paid, the purchase succeeds, sets DeleteAD to 1 and
            // returns to level 0. After the key is deleted, a restore sets it again.
            Store.MarkPaid("zhuanpan_quguanggao");
            run.Do("tap removeAd", "tap list/buy");
            Assert.StartsWith("level 0", run.Do("wait 2"));
            Assert.Equal(1, PlayerPrefs.GetInt("DeleteAD"));
            PlayerPrefs.DeleteKey("DeleteAD");
            run.Do("tap removeAd", "tap reloadTexture");
            Assert.StartsWith("level 0", run.Do("wait 2"));
            Assert.Equal(1, PlayerPrefs.GetInt("DeleteAD"));
        }
    }
}
