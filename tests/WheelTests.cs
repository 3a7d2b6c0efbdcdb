/*
 * Tests the built-in wheels opened from the menu: their blocks and panels, spinning, the result
 * text, and leaving mid-spin or through the shop. A result is checked against the block under the
 * pointer, found from the wheel's resting angle. Each test starts on a fresh Run, at level 0.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WheelTests
    {
        /// <summary>
        /// Result texts in block order, indexed by Under.
        /// </summary>
        static readonly string[] Drinking = { "一小口", "不用喝", "喝半瓶", "喝整杯", "一大口", "喝整瓶", "喝三杯", "喝半杯" };
        static readonly string[] Parts = { "脖子", "胸部", "嘴唇", "私处", "耳朵", "任意", "屁股", "背部", "大腿", "脚趾" };
        static readonly string[] Acts = { "捏", "咬", "揉", "亲", "舔", "挠", "任意", "吸" };

        /// <summary>
        /// A wheel has one gauge child per block.
        /// </summary>
        static int Blocks(string wheel) => Run.Find(wheel + "/guauges").transform.childCount;

        /// <summary>
        /// Traced with 10 blocks: each block spans 36 degrees, so a rest at 100 degrees gives block
        /// 2.
        /// </summary>
        static int Under(string wheel, int blocks) => (int)(Run.Find(wheel).transform.localEulerAngles.z / (360 / blocks));

        [Fact]
        public void Items_1_to_5_open_the_wheel_with_their_blocks_and_panel()
        {
            using var run = new Run();
            int[] blocks = { 2, 8, 10, 6, 4 };
            for (int item = 1; item <= 5; item++)
            {
                string screen = run.Do("tap List/" + item);
                Assert.StartsWith("level 3", screen);
                // Items 1 to 4 use panel_0 to panel_3, and item 5 uses panel_5.
                Assert.Contains("wheel/panel [panel_" + (item == 5 ? 5 : item - 1) + "]", screen);
                Assert.Equal(blocks[item - 1], Blocks("wheel"));
                string menu = run.Do("tap leave");
                Assert.StartsWith("level 0", menu);
                // Leaving plays the click sound at most once.
                Assert.DoesNotContain("sound click x", menu);
            }
            Run.NoExceptions();
        }

        [Fact]
        public void The_wheel_spins_stops_names_the_block_under_the_pointer_and_spins_again()
        {
            using var run = new Run();
            run.Do("tap List/2", "tap start", "wait 1");
            Assert.True(Run.Find("wheel").rigidbody.angularVelocity.magnitude > 1);
            // Leave tapped during the spin keeps the wheel on level 3.
            Assert.StartsWith("level 3", run.Do("tap leave"));
            string screen = run.Do("wait 20");
            Assert.Contains("window/text \"你选择的是： " + Drinking[Under("wheel", 8)] + "\"", screen);

            // Again closes the result window.
            Assert.DoesNotContain("window", run.Do("tap window/again"));
            run.Do("tap start", "wait 1");
            Assert.True(Run.Find("wheel").rigidbody.angularVelocity.magnitude > 1);
            Assert.Contains("window/text", run.Do("wait 20"));
            Assert.StartsWith("level 0", run.Do("tap window/back"));
        }

        [Fact]
        public void The_shop_exit_leaves_no_wheel_state_behind()
        {
            using var run = new Run();
            run.Do("tap List/0", "wait 1", "drag EditScenes -60 0");
            MakeWheelTests.Make(run, "周末", "爬山", "看电影");
            // Going to the shop and back from a wheel must not change the saved wheel.
            run.Do("tap leave", "tap List/2", "tap removeAd", "tap back", "drag List/4 -100 0");
            string screen = run.Do("tap List/9");
            Assert.Contains("wheel/panel [style_3]", screen);
            Assert.Contains("text \"看电影\"", screen);

            run.Do("tap leave", "tap List/2", "tap start", "wait 1", "tap removeAd", "tap back", "tap List/3", "tap start", "wait 1");
            Assert.True(Run.Find("wheel").rigidbody.angularVelocity.magnitude > 1);
            screen = run.Do("wait 20");
            // After the shop trip, item 3 spins and names a block from ContrlScript.component.
            Assert.Contains("window/text \"你选择的是： " + ContrlScript.component[Under("wheel", 10)] + "\"", screen);
        }

        [Fact]
        public void The_pointer_hides_the_arrow_and_stops_with_the_window_sound_and_no_text()
        {
            using var run = new Run();
            Assert.DoesNotContain("arrow", run.Do("tap List/6"));
            Assert.Equal(4, Blocks("wheel"));
            run.Do("tap start", "wait 1");
            // The flag is set during the spin and cleared after it stops.
            Assert.True(ContrlScript.rotation);
            string screen = run.Do("wait 20");
            Assert.False(ContrlScript.rotation);
            Assert.Contains("sound window", screen);
            Assert.DoesNotContain("window/text", screen);
        }

        [Fact]
        public void Two_wheels_turn_opposite_ways_and_the_result_names_the_second_then_the_first()
        {
            using var run = new Run();
            run.Do("tap List/7");
            Assert.Equal(10, Blocks("wheel"));
            Assert.Equal(8, Blocks("2"));
            run.Do("tap start", "wait 0.5");
            // The two wheels spin with opposite signs of z.
            Assert.True(Run.Find("wheel").rigidbody.angularVelocity.z < 0);
            Assert.True(Run.Find("2").rigidbody.angularVelocity.z > 0);
            string screen = run.Do("wait 20");
            // Two spaces after the colon, then the act from wheel "2", then the part from the
            // first wheel.
            Assert.Contains("window/text \"你选择的是：  " + Acts[Under("2", 8)] + Parts[Under("wheel", 10)] + "\"", screen);
        }

        [Fact]
        public void The_gauge_text_keeps_change3DTextColor_colour()
        {
            using var run = new Run();
            run.Do("tap List/3", "tap start", "wait 1");
            var gauges = Run.Find("wheel/guauges").transform;
            for (int i = 0; i < gauges.childCount; i++)
            {
                var text = gauges.GetChild(i).GetChild(1);
                // Child 1 of each gauge is its text, and its colour must equal
                // change3DTextColor's.
                Assert.Equal(text.GetComponent<change3DTextColor>().myColor, text.renderer.material.color);
            }
        }
    }
}
