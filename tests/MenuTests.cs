/*
 * Tests the menu (level 0): the built-in entries and the saved one, paging by swipes, quitting
 * with escape on every level, deleting an entry through camera2, and the notice shown by entry 8.
 * The saved wheel is made directly in ScrollView.RoulettesList and written with SaveRoulettesList.
 * A second Run on the same data folder then reads it back as a new process would.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void Menu_lists_the_nine_wheels_then_the_saved_one_and_a_swipe_pages()
        {
            using var first = new Run();
            // A ten-letter name with two items and style 1.
            var saved = new Roulette("abcdefghij") { styleId = 1 };
            saved.namesList.AddRange(new[] { "x", "y" });
            ScrollView.RoulettesList.Add(saved);
            LoadXMLScript.SaveRoulettesList();

            using var run = new Run(first.data);
            for (int i = 0; i < 9; i++)
                Assert.Contains("List/" + i + "/title [menu_zh_" + i + "]", run.screen);
            Assert.Equal(10, Run.Find("List").transform.childCount);
            Assert.DoesNotContain("List/9", run.screen);

            string next = run.Do("drag List/4 -100 0");
            // The name is wrapped in four-letter lines, and the second page puts it where the
            // first entry stood, at 80,320.
            Assert.Contains("List/9/name \"abcd\\nefgh\\nij\" @80,320", next);
            Assert.DoesNotContain("List/0/title", next);
            Assert.Contains("List/0/title [menu_zh_0] @80,320", run.Do("drag List/9 100 0"));
            Assert.Contains("List/9/name", run.Do("drag List/4 100 0", "drag List/4 -100 0"));
            // Bad numbers print an error, and that action does nothing.
            string bad = run.Do("drag List/9 -100 zero", "wait x");
            Assert.Contains("not a number: zero", bad);
            Assert.Contains("not a number: x", bad);

            // Eight more copies give 18 entries; two swipes reach the third page.
            for (int i = 0; i < 8; i++) ScrollView.RoulettesList.Add(saved);
            LoadXMLScript.SaveRoulettesList();
            using var full = new Run(first.data);
            Assert.Equal(18, Run.Find("List").transform.childCount);
            full.Do("drag List/4 -100 0");
            Assert.Contains("List/9/name \"abcd\\nefgh\\nij\" @80,320", full.Do("drag List/13 -100 0"));
        }

        [Fact]
        public void Escape_quits_on_every_level()
        {
            // Each level from 0 to 6 gets a fresh run and a short wait before escape.
            for (int level = 0; level < 7; level++)
            {
                using var run = new Run();
                Player.LoadLevel(level);
                run.Do("wait 0.1");
                Assert.Equal("quit", run.Do("key escape").Trim());
            }
        }

        [Fact]
        public void DeleteItem_through_Yes_while_camera2_is_active()
        {
            using var run = new Run();
            // Click gives mouse coordinates with y counted from the bottom, and GUI.Button tests
            // Screen.height minus y. So (295,15) is GUI y 465. With camera2 inactive, it deletes
            // nothing.
            Run.Click(295, 15);
            Assert.Equal(9, Run.Find("List").transform.childCount);

            Run.Find("camera2").active = true;
            Run.Click(25, 15);
            Assert.Equal(9, Run.Find("List").transform.childCount);
            float y = Run.Find("List/1").transform.position.y;
            Run.Click(295, 15);
            var list = Run.Find("List").transform;
            Assert.Equal(8, list.childCount);
            Assert.Equal("1", list.GetChild(0).name);
            // After entry 0 is deleted, entry 1 is first and has moved up by 2.4.
            Assert.Equal(y - 2.4f, list.GetChild(0).position.y, 3);
            Assert.Equal("0", PlayerPrefs.GetString("DeleteIndex"));
        }

        [Fact]
        public void Item_8_shows_the_notice_and_either_close_area_hides_it()
        {
            using var run = new Run();
            foreach (string close in new[] { "notice/close", "notice/ok" })
            {
                Assert.Contains("notice/text \"此功能暂未开启,期待下一版本\"", run.Do("tap List/8"));
                // Both the close and ok areas hide every object whose path contains "notice".
                Assert.DoesNotContain("notice", run.Do("tap " + close));
            }
        }

        [Fact]
        public void The_notice_text_gets_changeGUITextColor_colour_at_start()
        {
            using var run = new Run();
            var text = Run.Find("notice/text");
            Assert.Equal(text.GetComponent<changeGUITextColor>().myColor, text.guiText.material.color);
        }
    }
}
