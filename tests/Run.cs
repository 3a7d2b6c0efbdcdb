/*
 * Gives each test a run of the program that starts as a new process would. The first use takes a
 * snapshot of every changeable static field of the scripts. Each Run restores those fields, starts
 * the text player on a data folder, and keeps the first screen. Do sends actions and returns only
 * the text they printed. Tests share this static state, so the assembly turns off parallel tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // One run of the program as a new process would start it: the scripts' static fields as they were at start,
    // a data folder (a fresh one unless given), level 0 on the text player.
    public sealed class Run : IDisposable
    {
        /// <summary>
        /// Runs every class constructor first, so the snapshot holds the start values. Arrays and
        /// ArrayLists are copied, so that later changes to them don't reach the snapshot.
        /// </summary>
        static readonly Dictionary<FieldInfo, object> initial = typeof(ScrollView).Assembly.GetTypes()
            .SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
            .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));

        readonly StringWriter output = new StringWriter();
        readonly TextPlayer player;
        readonly bool ownsData;
        /// <summary>
        /// How much of the output earlier calls have already returned.
        /// </summary>
        int read;
        public readonly string data;
        public readonly string screen;

        public Run(string data = null)
        {
            // Each restore hands out a fresh copy, so one run cannot change the start values seen
            // by the next.
            foreach (var field in initial) field.Key.SetValue(null, Copy(field.Value));
            ownsData = data == null;
            // A fresh temp folder is made only when none is given, and Dispose deletes only that
            // one.
            this.data = data ?? Directory.CreateTempSubdirectory("roulette").FullName;
            // The log writer is discarded, but Player.log still collects lines for NoExceptions.
            player = new TextPlayer(output, TextWriter.Null);
            player.Start(this.data);
            screen = Screen();
        }

        static object Copy(object value) => value is ArrayList list ? new ArrayList(list) : value is Array array ? array.Clone() : value;

        // What the action printed: the level and what is on screen.
        public string Do(params string[] actions)
        {
            foreach (string action in actions) player.Do(action);
            return Screen();
        }

        string Screen()
        {
            string all = output.ToString(), now = all.Substring(read);
            read = all.Length;
            return now;
        }

        public static GameObject Find(string path) => TextPlayer.Find(path);

        public static void Click(float x, float y)
        {
            // A press, a release, and one more frame after the release.
            Player.Frame(new Vector3(x, y, 0), true);
            Player.Frame(new Vector3(x, y, 0), false);
            Player.Frame(new Vector3(x, y, 0), false);
        }

        public static void NoExceptions() => Assert.DoesNotContain(Player.log, line => line.StartsWith("exception"));

        public void Dispose()
        {
            if (ownsData) Directory.Delete(data, true);
        }
    }
}
