/*
 * Tests that build wheels by tapping and typing, as a user would, and check the screens, the saved
 * Roulette.xml and the in-memory list. Make is the shared path from the naming screen to the
 * finished wheel, and other test classes call it too. Some tests start a second Run on the first
 * run's data folder, to check what a new process reads back.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MakeWheelTests
    {
        // From level 1: a name, then each item in a box of its own, then NextStep; what level 3 shows.
        internal static string Make(Run run, string name, params string[] items)
        {
            // Names the wheel, then moves to the item boxes.
            run.Do("tap input", "type " + name, "tap next");
            for (int i = 0; i < items.Length; i++)
            {
                // Boxes 0 and 1 exist from the start. From the third item on, AddItem makes a box
                // before it is filled.
                if (i >= 2) run.Do("tap AddItem");
                run.Do("tap InputList/" + i + "/hint", "type " + items[i]);
            }
            return run.Do("tap NextStep");
        }

        /// <summary>
        /// The most recent wheel in the static list, which the item boxes edit.
        /// </summary>
        static Roulette Last => (Roulette)ScrollView.RoulettesList[ScrollView.RoulettesList.Count - 1];

        [Fact]
        public void A_wheel_made_of_a_name_a_style_and_items_is_saved_and_spun()
        {
            using var run = new Run();
            run.Do("tap List/0", "wait 1");
            // One -60 drag on EditScenes moves from the default style to style_3, centred at
            // 160,240.
            Assert.Contains("List/3 [style_3] @160,240", run.Do("drag EditScenes -60 0", "wait 1"));
            string screen = Make(run, "午饭", "面条", "米饭", "饺子");
            Assert.StartsWith("level 3", screen);
            Assert.Contains("wheel/panel [style_3]", screen);
            foreach (string item in new[] { "面条", "米饭", "饺子" })
                Assert.Contains("text \"" + item + "\"", screen);
            string xml = File.ReadAllText(Path.Combine(run.data, "Roulette.xml"));
            Assert.Contains("<Roulette name=\"午饭\" sid=\"3\">", xml);
            Assert.Contains("<Item name=\"饺子\" />", xml);
            // The result is random, so any of the three items is accepted.
            Assert.Matches("window/text \"你选择的是： (面条|米饭|饺子)\"", run.Do("tap start", "wait 20"));
            Run.NoExceptions();

            run.Do("tap window/back", "tap List/0");
            Make(run, "一周", "一", "二", "三", "四", "五", "六", "日");
            run.Do("tap start", "wait 1");
            var wheel = Run.Find("wheel");
            // Stopping the wheel and setting it to 358 degrees fixes the result. Seven blocks of
            // about 51.4 degrees put 358 in block 6, the seventh item, 日.
            wheel.rigidbody.angularVelocity = default;
            wheel.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 358));
            Assert.Contains("window/text \"你选择的是： 日\"", run.Do("wait 1"));
        }

        [Fact]
        public void A_saved_wheel_is_listed_in_a_new_run_and_plays_its_items_and_style()
        {
            using var first = new Run();
            first.Do("tap List/0", "wait 1", "drag EditScenes -60 0");
            Make(first, "早饭", "包子", "粥");

            using var run = new Run(first.data);
            // A -100 drag on the menu pages to the saved wheel at List/9.
            Assert.Contains("List/9/name \"早饭\"", run.Do("drag List/4 -100 0"));
            string screen = run.Do("tap List/9");
            Assert.Contains("wheel/panel [style_3]", screen);
            Assert.Contains("text \"包子\"", screen);
            Assert.Contains("text \"粥\"", screen);
            // Two items give two gauge children.
            Assert.Equal(2, Run.Find("wheel/guauges").transform.childCount);
        }

        [Fact]
        public void Items_follow_their_boxes_when_filled_out_of_order_retyped_deleted_or_left_empty()
        {
            using var run = new Run();
            // This wheel is left with LastStep; a later assertion checks it never reaches
            // Roulette.xml.
            run.Do("tap List/0", "tap input", "type 作废", "tap next", "tap InputList/0/hint", "type x", "tap LastStep");
            run.Do("tap input", "type abc", "tap next", "tap AddItem", "tap AddItem");
            // Boxes are filled in the order 3, 0, 1, 2, and box 1 is then retyped. The list keeps
            // the order of first entry, with in-place replacement, so deleting box 1 drops B and
            // leaves d, a, c.
            foreach (var (box, item) in new[] { (3, "d"), (0, "a"), (1, "b"), (2, "c"), (1, "B") })
                run.Do("tap InputList/" + box + "/hint", "type " + item);
            run.Do("tap InputList/1/delete", "tap AddItem");
            Assert.Equal(new object[] { "d", "a", "c" }, Last.namesList.ToArray());
            string screen = run.Do("tap NextStep");
            // The added, unfilled box shows as empty text on the wheel.
            foreach (string item in new[] { "a", "c", "d", "" })
                Assert.Contains("text \"" + item + "\"", screen);
            Assert.DoesNotContain("text \"B\"", screen);
            Assert.DoesNotContain("作废", File.ReadAllText(Path.Combine(run.data, "Roulette.xml")));
            Assert.Contains("window/text \"你选择的是：", run.Do("tap start", "wait 20"));
            Run.NoExceptions();
        }

        [Fact]
        public void Length_rules_box_limits_and_items_after_the_yes_no_wheel()
        {
            using var run = new Run();
            run.Do("tap List/1", "tap leave", "tap List/0");
            // An eleven-letter name is cut to its first six letters, while a ten-letter name is
            // kept whole.
            Assert.Contains("input/text \"abcdef\"", run.Do("tap input", "type abcdefghijk"));
            Assert.Contains("input/text \"abcdefghij\"", run.Do("tap input", "type abcdefghij"));
            run.Do("tap next");
            // Latin items are cut to eight letters, while five CJK characters are kept.
            Assert.Contains("InputList/0/text \"abcdefgh\"", run.Do("tap InputList/0/hint", "type abcdefghijklmnopq"));
            Assert.Contains("InputList/1/text \"一二三四五\"", run.Do("tap InputList/1/hint", "type 一二三四五"));
            run.Do("tap AddItem", "tap InputList/2/hint", "type 三");
            Assert.Equal(new object[] { "abcdefgh", "一二三四五", "三" }, Last.namesList.ToArray());
            Assert.Contains("text \"三\"", run.Do("tap NextStep"));
            Run.NoExceptions();
            // After visiting the yes/no wheel (List/1), the saved wheel at List/9 still shows its
            // item.
            Assert.Contains("text \"三\"", run.Do("tap leave", "tap List/1", "tap leave", "tap List/9"));
            Run.NoExceptions();

            run.Do("tap leave", "tap List/0", "tap next");
            // Nine taps give ten boxes. Deleting boxes 9 down to 1 stops at two.
            for (int i = 0; i < 9; i++) run.Do("tap AddItem");
            var list = Run.Find("InputList").transform;
            Assert.Equal(10, list.childCount);
            for (int i = 9; i >= 1; i--) run.Do("tap InputList/" + i + "/delete");
            Assert.Equal(2, list.childCount);
        }
    }
}
