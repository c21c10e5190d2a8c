/*
 * The constructor runs the same reset as Dispose, so a test starts clean even after code outside
 * this base changed the scene, prefs or static flags. Console output goes to Printed, which is
 * where the stub Debug.Log writes.
 */
using System;
using System.IO;
using UnityEngine;

namespace TalroDor.BallX.Tests
{
    /// <summary>
    /// Starts each test on an empty scene with a new player, and keeps what the scene prints.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected readonly StringWriter Printed = new StringWriter();

        protected SceneTest()
        {
            Dispose();
            Console.SetOut(Printed);
        }

        public void Dispose()
        {
            Scene.Clear();
            PlayerPrefs.DeleteAll();
            Constants.Stopped = true;
            Constant.WAIT_POPUP = false;
            Constant.LOADED_AD = false;
            Screen.height = 1920;
        }

        protected static void Launch(Ball ball, float x, float y, Vector3 direction)
        {
            ball.transform.position = new Vector3(x, y);
            ball.Direction = direction;
            // The play tests' frame counts assume this speed of 10.
            ball.Speed = 10;
        }

        protected static void Play(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Scene.Frame();
            }
        }
    }
}
