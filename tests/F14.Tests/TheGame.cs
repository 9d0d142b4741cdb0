using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SimpleInput;
using Xunit;

namespace F14.Tests
{
    // MonoGame wants one game per process, used on the thread that made it: every test body runs there.
    static class TheGame
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static F14Game game;
        static TimeSpan total;
        const float frame = 1 / 60f;

        static TheGame()
        {
            new Thread(() =>
            {
                game = new F14Game();
                game.RunOneFrame(); // loads the content, then one Update and Draw
                foreach (Action a in work.GetConsumingEnumerable())
                    a();
            }) { IsBackground = true }.Start();
        }

        public static void Run(Action<F14Game, Director> body)
        {
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { body(game, game.director); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        // The keys that MonoGame's keyboard reports as down from now on.
        public static void Hold(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new List<Keys>(keys) });
        }

        // What F14Game.Update does each frame, at 60 frames a second, with these keys held.
        public static void Step(Director d, int frames, params Keys[] held)
        {
            Hold(held);
            for (int i = 0; i < frames; i++)
            {
                IM.Update();
                total += TimeSpan.FromSeconds(frame);
                d.Update(frame, new GameTime(total, TimeSpan.FromSeconds(frame)));
            }
        }

        public static void StepUntil(Director d, Func<bool> done)
        {
            for (int i = 0; i < 6000 && !done(); i++)
                Step(d, 1);
            Assert.True(done());
        }

        // A new game played until its first enemy is well inside the window.
        public static Enemy FirstEnemy(Director d)
        {
            d.Reset();
            var enemies = Get<SceneCollection>(d, "Enemies").Cast<Enemy>();
            StepUntil(d, () => enemies.Any(e => !e.IsDestroyed && e.Pos.Y > 100));
            return enemies.First(e => !e.IsDestroyed);
        }

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
        }
    }
}
