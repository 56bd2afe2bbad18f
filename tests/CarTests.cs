/*
 * xUnit tests that play the game's first two levels through the GameTest helpers and check how the
 * cars behave. Each test loads a level and lets it run with Player.Wait or WaitFor. It taps
 * traffic lights or cars, then asserts car positions, car statuses, animator states, the accident
 * count, the score, the progress bar and the end title. Animator states come from the stub
 * Animator's State, which holds the last state played or trigger set. Found cars come back in the
 * stub's creation order.
 */
using System.Linq;
using Example;
using GameHelper;
using TapTraffic;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CarTests : GameTest
    {
        static GameManager Game { get { return Singleton<GameManager>.Instance; } }

        /// <summary>
        /// The car nearest the crossing on a road of the first level.
        /// </summary>
        static Cars Front(string road)
        {
            // Sums x and y because RoadA cars advance along +x and RoadB cars along +y, as the
            // tests below show, so the largest sum is the car furthest along. For cars at x -1.6
            // and -3.2 on one line, the one at -1.6 is picked. First throws when the road has no
            // car.
            return CarsOn(road).OrderByDescending(c => c.transform.position.x + c.transform.position.y).First();
        }

        static string State(Cars car)
        {
            return car.GetComponent<Animator>().State;
        }

        void Randomise(float vip, float breakdown)
        {
            // Sets the two chances on the GameManager object's RandomiseCarType. The tests call
            // this after Load and before clicking Start.
            Scenes.Fill(Game.GetComponent<RandomiseCarType>(), "VIPChance", vip, "BreakdownChance", breakdown);
        }

        /// <summary>
        /// Holds both lights of the first level green until the first cars meet.
        /// </summary>
        void CrashAtTheCrossing()
        {
            Play(Scenes.Level1);
            Player.Wait(2);
            TapLight("LightA");
            TapLight("LightA");
            TapLight("LightB");
            TapLight("LightB");
            WaitFor(() => Game.GetAccidentCount > 0, 5);
        }

        [Fact]
        public void CarStopsAtRedAndGoesAfterATap()
        {
            Play(Scenes.Level1);
            Player.Wait(3);
            var car = Front("RoadA");
            // Precision 2 compares after rounding to two decimals, so the car must stand at the
            // stop line within about 0.005.
            Assert.Equal(-1.6f, car.transform.position.x, 2);
            Assert.Equal("Waiting", State(car));

            TapLight("LightA");
            Player.Wait(1);
            Assert.True(car.transform.position.x > 0);
            Assert.Equal("Moving", State(car));
        }

        [Fact]
        public void SecondCarQueuesBehindAndMovesUp()
        {
            Play(Scenes.Level1);
            // Waits until a second car exists so the queue can be checked. Cars queue 1.6 apart:
            // the first at -1.6, the second at -3.2.
            WaitFor(() => CarsOn("RoadA").Length == 2);
            Player.Wait(3);
            var queue = CarsOn("RoadA").OrderByDescending(c => c.transform.position.x).ToArray();
            Assert.Equal(-1.6f, queue[0].transform.position.x, 2);
            Assert.Equal(-3.2f, queue[1].transform.position.x, 2);

            TapLight("LightA");
            Player.Wait(2);
            // Once the front car leaves, the second moves up to the stop line the first one held.
            Assert.Equal(-1.6f, queue[1].transform.position.x, 2);
        }

        [Fact]
        public void CrossingCarsCrashOnceWhenBothLightsAreOpen()
        {
            CrashAtTheCrossing();

            var damaged = Object.FindObjectsOfType<Cars>().Where(c => c.CurrentCarStatus == CarStatus.Damaged).ToArray();
            Assert.Equal(2, damaged.Length);
            Assert.Equal(1, Game.GetAccidentCount);
            Assert.Equal("Cross", AnimState("Diamond0"));
            // Null means Diamond1's animator was never played or triggered, so only one diamond
            // reacts to the single accident.
            Assert.Null(AnimState("Diamond1"));
            // The Crashed state only shows after one more frame.
            Player.Wait(Player.Frame);
            Assert.Equal("Crashed", State(damaged[0]));
        }

        [Fact]
        public void TapClearsADamagedCarAndThePoolGivesItBackAfresh()
        {
            CrashAtTheCrossing();
            var car = Object.FindObjectsOfType<Cars>().First(c => c.CurrentCarStatus == CarStatus.Damaged);

            TapCar(car);
            Assert.False(car.gameObject.activeSelf);
            Assert.Contains("sound Status_Crash_Clean", Player.Show());

            // The same object is reused. The wait ends when it is active again, and it must come
            // back Normal and on CarCollisionLayer1.
            WaitFor(() => car.gameObject.activeSelf);
            Assert.Equal(CarStatus.Normal, car.CurrentCarStatus);
            Assert.Equal(LayerMask.NameToLayer("CarCollisionLayer1"), car.gameObject.layer);
        }

        [Fact]
        public void AngerComesAfterTheWaitUnlessTurnedOff()
        {
            Play(Scenes.Level1);
            var calm = Front("RoadA");
            var quick = Front("RoadB");
            calm.ToggleNoAngry(true);
            quick.ToggleQuickAngry(true);

            // After 4.5 seconds only the quick car has turned Angry. The calm car is checked after
            // a further 6 seconds, 10.5 in all, and is still Normal.
            Player.Wait(4.5f);
            Assert.Equal(CarStatus.Angry, quick.CurrentCarStatus);
            Assert.Equal("Cross", AnimState("Diamond0"));
            Assert.Null(AnimState("Diamond1"));

            Player.Wait(6);
            Assert.Equal(CarStatus.Normal, calm.CurrentCarStatus);
            // The quick car still waits at its line on RoadB until LightB is tapped.
            Assert.Equal(-1.6f, quick.transform.position.y, 2);
            TapLight("LightB");
            Player.Wait(1);
            Assert.True(quick.transform.position.y > 0);
        }

        [Fact]
        public void BrokenDownCarStopsUntilTapped()
        {
            Load(Scenes.Level1);
            Randomise(0, 1);
            Player.Click("Start");
            Player.Wait(.6f);
            TapLight("LightA");
            TapLight("LightA");
            // Waits for any RoadA car to break down, after the breakdown chance was set to 1 and
            // LightA was tapped twice.
            WaitFor(() => CarsOn("RoadA").Any(c => c.CurrentCarStatus == CarStatus.Brokedown), 5);
            var car = CarsOn("RoadA").First(c => c.CurrentCarStatus == CarStatus.Brokedown);
            var stopped = car.transform.position;
            Player.Wait(1);
            // Exact Vector3 equality means the car did not move at all during that second.
            Assert.Equal(stopped, car.transform.position);
            Assert.Equal("Breadown", State(car));

            TapCar(car);
            // The tap restores Normal at once, and within half a second the car is past the point
            // where it stopped.
            Assert.Equal(CarStatus.Normal, car.CurrentCarStatus);
            Player.Wait(.5f);
            Assert.True(car.transform.position.x > stopped.x);
        }

        [Fact]
        public void CountingCarsFillTheBarAndEndTheLevel()
        {
            Play(Scenes.Level1);
            TapLight("LightA");
            TapLight("LightA");
            WaitFor(() => Game.Score == 1);
            // One scored car fills a third of the bar, 1/3 ≈ 0.333 to three decimals, which
            // matches the final score of 3 asserted when the level ends.
            Assert.Equal(1 / 3f, Find<UnityEngine.UI.Image>("ProgressBar").fillAmount, 3);
            Assert.Contains("sound Status_Complete", Player.Show());

            WaitFor(() => !Game.LevelActive);
            Assert.Equal(3, Game.Score);
            Player.Wait(2);
            Assert.Equal("Completed!", Find<TMPro.TextMeshProUGUI>("EndTitle").text);
            // Positions are compared in FindObjectsOfType order, which is the stub's creation
            // order. Equal arrays therefore mean no car moved during the second after the end.
            var parked = Object.FindObjectsOfType<Cars>().Select(c => c.transform.position).ToArray();
            Player.Wait(1);
            Assert.Equal(parked, Object.FindObjectsOfType<Cars>().Select(c => c.transform.position).ToArray());
        }

        [Fact]
        public void VipCrashEndsTheLevel()
        {
            Load(Scenes.Level1);
            Randomise(1, 0);
            Player.Click("Start");
            Player.Wait(2);
            // With VIPChance at 1, a VIP car is on the road after 2 seconds.
            Assert.Contains(Object.FindObjectsOfType<Cars>(), c => c.CurrentCarStatus == CarStatus.VIP);
            TapLight("LightA");
            TapLight("LightA");
            TapLight("LightB");
            TapLight("LightB");
            WaitFor(() => !Game.LevelActive, 5);
            Player.Wait(2);
            Assert.Equal("VIP Crashed!", Find<TMPro.TextMeshProUGUI>("EndTitle").text);
        }

        [Fact]
        public void BridgeCarsPassOverTheLanesAndSplineCarsFollowTheirCurve()
        {
            Play(Scenes.Level2);
            TapLight("LightLanes");
            TapLight("LightLanes");
            bool overlapped = false, onCurve = false;
            // Checks every frame for at most 600 frames and stops early once the level ends.
            for (int frame = 0; frame < 600 && Game.LevelActive; frame++)
            {
                Player.Wait(Player.Frame);
                foreach (var bridge in CarsOn("BridgeRoad"))
                {
                    float y = bridge.transform.position.y;
                    // Between y -2.5 and 2 a bridge car must be on CarCollisionLayer2, and above
                    // 3.5 it must be back on CarCollisionLayer1. Positions in the gaps between are
                    // not checked.
                    if (y > -2.5f && y < 2)
                        Assert.Equal(LayerMask.NameToLayer("CarCollisionLayer2"), bridge.gameObject.layer);
                    if (y > 3.5f)
                        Assert.Equal(LayerMask.NameToLayer("CarCollisionLayer1"), bridge.gameObject.layer);
                    // Records whether a car on another path came within 0.8 of a bridge car.
                    // Together with zero accidents at the end, this shows the paths cross without
                    // a crash.
                    overlapped |= Object.FindObjectsOfType<Cars>().Any(c => c.CurrentPath != bridge.CurrentPath &&
                        Vector3.Distance(c.transform.position, bridge.transform.position) < .8f);
                }
                // A LaneBottom car past x 4 that is still at y -1.6, within 0.01, counts as
                // following its curve.
                onCurve |= CarsOn("LaneBottom").Any(c => c.transform.position.x > 4 && Mathf.Abs(c.transform.position.y + 1.6f) < .01f);
            }
            Assert.True(overlapped);
            Assert.True(onCurve);
            Assert.Equal(0, Game.GetAccidentCount);
        }
    }
}
