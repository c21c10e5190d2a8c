/*
 * Plays the ball, bricks, pickups, input, camera and object pool through Scene, stepping the game
 * one frame at a time. Most tests place a ball by hand with Launch and count frames; with speed 10
 * and the stub's fixed 0.02 s frames, those counts decide where the ball is when each assertion
 * runs. Removed objects are checked against FindObjectsOfType with inactive objects included, so
 * they must be gone from the scene, not merely hidden.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace TalroDor.BallX.Tests
{
    public class PlayTests : SceneTest
    {
        /// <summary>
        /// Includes inactive objects, which pooled copies are until handed out; names must match
        /// exactly, "(Clone)" included.
        /// </summary>
        static GameObject[] Named(string name)
        {
            return Object.FindObjectsOfType<GameObject>(true).Where(go => go.name == name).ToArray();
        }

        [Fact]
        public void ASwipedBallFliesAndLandsOnTheFloor()
        {
            var field = Scene.BuildPlayfield();
            Ball landed = null;
            field.Ball.HitFloor += ball => landed = ball;

            Scene.Swipe(field.Ball, new Vector3(540, 900), new Vector3(490, 700));
            // The 3000-frame cap ends the test if the ball never lands; the floor is expected
            // about 5 units below the origin.
            for (int frame = 0; frame < 3000 && landed == null; frame++)
            {
                Scene.Frame();
            }

            Assert.Same(field.Ball, landed);
            Assert.InRange(landed.transform.position.y, -5.2f, -4.8f);
        }

        [Fact]
        public void ABallBouncesOffAWallButPassesThroughAPickup()
        {
            var ball = Scene.Create("Ball", Constants.BALL_TAG, 0, 0, 0.2f, 0.2f).AddComponent<Ball>();
            ball.gameObject.layer = 8;
            Scene.Create("Coin", Constants.PICKABLE_TAG, 0.5f, 0, 0.3f, 0.3f);
            Scene.Create("Wall", "Untagged", 1.1f, 0, 0.2f, 2);
            // After three frames the ball has passed through the pickup without turning; the
            // fourth brings it to the wall, which reverses only x.
            Launch(ball, 0, 0, new Vector3(1, 0));

            Play(3);
            Assert.Equal(new Vector3(1, 0), ball.Direction);
            Play(1);
            Assert.Equal(new Vector3(-1, 0), ball.Direction);
        }

        [Fact]
        public void AfterFiveSecondsWithoutABrickTheBounceIsNudgedDown()
        {
            var ball = Scene.Create("Ball", Constants.BALL_TAG, 0, 0, 0.2f, 0.2f).AddComponent<Ball>();
            ball.gameObject.layer = 8;
            Scene.Create("Left wall", "Untagged", -1.1f, 0, 0.2f, 4);
            Scene.Create("Right wall", "Untagged", 1.1f, 0, 0.2f, 4);
            Launch(ball, 0, 0, new Vector3(1, 0));

            // 240 frames of 0.02 s are 4.8 s and the path is still level; 20 more make 5.2 s
            // without a brick, and the bounce gains a y of -0.1.
            Play(240);
            Assert.Equal(0, ball.Direction.y);
            Play(20);
            Assert.Equal(-0.1f, ball.Direction.y, 5);
        }

        [Fact]
        public void ABrickHitToZeroExplodesAndPlaysTheHitSound()
        {
            var field = Scene.BuildPlayfield();
            var brick = field.Bricks[1];
            // Dispose leaves Constants.Stopped true; clearing it here is what lets this hit play
            // its sound.
            Constants.Stopped = false;
            Launch(field.Ball, 1.9f, -1.5f, new Vector3(0, 1));

            Play(4);

            Assert.Equal(0, brick.Hits);
            Assert.DoesNotContain(brick.gameObject, Object.FindObjectsOfType<GameObject>(true));
            var explosion = Named("box_explosion(Clone)").Single(go => go.activeSelf);
            Assert.Equal(brick.transform.position, explosion.transform.position);
            Assert.Equal(new Vector3(0, -1), field.Ball.Direction);
            Assert.Contains("Sound: hit_brick", Printed.ToString());
        }

        [Fact]
        public void ABrickWithHitsLeftSurvivesSilentlyWhileStoppedOrWithSoundOff()
        {
            var field = Scene.BuildPlayfield();
            var brick = field.Bricks[0];
            // This first launch runs while Stopped is still true, as Dispose leaves it, and the
            // second with sound off; neither may print any line containing Sound.
            Launch(field.Ball, 1.45f, 0.8f, new Vector3(0, 1));
            Play(3);

            Constants.Stopped = false;
            SettingController.SOUND_STATE = (int)SettingController.SOUND_ACTIVE.OFF;
            Launch(field.Ball, 1.45f, 0.8f, new Vector3(0, 1));
            Play(3);

            Assert.Equal(1, brick.Hits);
            Assert.True(brick.gameObject.activeSelf);
            Assert.DoesNotContain("Sound", Printed.ToString());
        }

        [Fact]
        public void TheFirstBallTakesTheExtraBallPickupWhichFallsToTheFloor()
        {
            var field = Scene.BuildPlayfield();
            var pickup = field.ExtraBall;
            var border = pickup.transform.FindChild("Border");
            int taken = 0;
            pickup.OnCollision += _ => taken++;

            // Three frames in a row give three different border scales, all between 0.36 and 0.44,
            // so the border pulses while the pickup waits.
            var scales = Enumerable.Range(0, 3).Select(_ =>
            {
                Scene.Frame();
                return border.localScale.x;
            }).ToArray();
            Assert.Equal(3, scales.Distinct().Count());
            Assert.All(scales, scale => Assert.InRange(scale, 0.36f, 0.44f));

            Launch(field.Ball, 0.875f, -1.5f, new Vector3(0, 1));
            Play(3);

            // Taken once, the pickup turns green, hides its border and falls with half gravity,
            // with a coin explosion where it was hit.
            Assert.Equal(1, taken);
            var explosion = Named("coin_explosion(Clone)").Single(go => go.activeSelf);
            Assert.Equal(new Vector3(0.875f, -1f), explosion.transform.position);
            Assert.Equal(new Color(99f / 255f, 249f / 255f, 51f / 255f), pickup.GetComponent<SpriteRenderer>().color);
            Assert.False(border.gameObject.activeSelf);
            Assert.Equal(0.5f, pickup.GetComponent<Rigidbody2D>().gravityScale);

            Play(100);
            Assert.DoesNotContain(pickup.gameObject, Object.FindObjectsOfType<GameObject>(true));
            Assert.InRange(pickup.transform.position.y, -5.2f, -4.5f);
        }

        [Fact]
        public void AnotherBallDoesNotTakeTheExtraBallPickupAgain()
        {
            var field = Scene.BuildPlayfield();
            int taken = 0;
            field.ExtraBall.OnCollision += _ => taken++;
            Launch(field.Ball, 0.875f, -1.5f, new Vector3(0, 1));
            Play(3);

            // The second object only carries the ball tag, with no Ball component, and must not
            // take the used pickup a second time.
            Scene.Create("Ball", Constants.BALL_TAG, field.ExtraBall.transform.position.x, field.ExtraBall.transform.position.y, 0.2f, 0.2f);
            Play(1);

            Assert.Equal(1, taken);
            Assert.Single(Named("coin_explosion(Clone)"), go => go.activeSelf);
        }

        [Fact]
        public void TheFirstBallTakesTheCoinAndDestroysIt()
        {
            var field = Scene.BuildPlayfield();
            AddCoin taken = null;
            field.Coin.OnCollision += coin => taken = coin;
            Launch(field.Ball, 0.4f, -3.5f, new Vector3(0, 1));

            Play(3);

            Assert.Same(field.Coin, taken);
            Assert.DoesNotContain(field.Coin.gameObject, Object.FindObjectsOfType<GameObject>(true));
        }

        [Fact]
        public void ASwipeReportsItsStartThenPressPointMinusCurrentPoint()
        {
            Scene.BuildPlayfield();
            Vector3 started = default, swiped = default, ended = default;
            // The handlers are kept in variables so they can be removed: the events are static and
            // would otherwise fire into later tests.
            System.Action<Vector3> onStarted = point => started = point, onSwipe = direction => swiped = direction, onEnded = direction => ended = direction;
            InputManager.OnSwipeStarted += onStarted;
            InputManager.OnSwipe += onSwipe;
            InputManager.OnSwipeEnded += onEnded;

            // Pressing at the centre of the 1080 by 1920 screen starts the swipe at world (0, 0,
            // -10).
            Scene.Frame(new Vector3(540, 960));
            Scene.Frame(new Vector3(648, 768));
            Scene.Frame();

            InputManager.OnSwipeStarted -= onStarted;
            InputManager.OnSwipe -= onSwipe;
            InputManager.OnSwipeEnded -= onEnded;
            Assert.Equal(new Vector3(0, 0, -10), started);
            // Press minus current is (540 - 648, 960 - 768) = (-108, 192) pixels; at 192 pixels
            // per unit, 1920 pixels over 10 units, that is (-0.5625, 1).
            Assert.Equal(-0.5625f, swiped.x, 4);
            Assert.Equal(1f, swiped.y, 4);
            Assert.Equal(swiped, ended);
        }

        [Fact]
        public void TheScreenRectIsWhatTheMainCameraSees()
        {
            Scene.BuildPlayfield();
            Camera.main.transform.position = new Vector3(1, 2, -10);

            // 1080 by 1920 pixels at 192 per unit is 5.625 by 10 units centred on the camera: x =
            // 1 - 2.8125 = -1.8125, y = 2 - 5 = -3.
            Assert.Equal(new Rect(-1.8125f, -3, 5.625f, 10), CameraTools.GetScreenRect());
        }

        [Fact]
        public void ThePoolHandsOutInactiveCopiesThenGrowsByExactName()
        {
            Scene.BuildPlayfield();
            var pool = ObjectPoolerScript.current;
            var copies = Named("box_explosion(Clone)");
            Assert.Equal(3, copies.Length);
            Assert.All(copies, copy => Assert.False(copy.activeSelf));

            foreach (var copy in copies)
            {
                // Each call hands out an inactive copy; activating it afterwards forces the next
                // call onto another one.
                Assert.Contains(pool.GetPooledObject("box_explosion"), copies);
                copy.SetActive(true);
            }
            // No object is named plain "box", so part of a pooled name finds nothing.
            Assert.Null(pool.GetPooledObject("box"));
            // With every copy active and willGrow set, the pool makes a fourth copy and hands it
            // out already active.
            var grown = pool.GetPooledObject("box_explosion");
            Assert.DoesNotContain(grown, copies);
            Assert.True(grown.activeSelf);

            grown.SetActive(false);
            pool.willGrow = false;
            grown.SetActive(true);
            // All four copies are active and growing is off, so the pool has nothing to give.
            Assert.Null(pool.GetPooledObject("box_explosion"));
        }
    }
}
