/*
 * Tests how taps change LightA on Level1 and how cars on Level2 choose a lane.
 */
using System.Linq;
using Example;
using GameHelper;
using TapTraffic;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TrafficLightTests : GameTest
    {
        /// <summary>
        /// Found again on each read, so it belongs to the scene loaded at that time.
        /// </summary>
        static TrafficLight Light { get { return Find<TrafficLight>("LightA"); } }

        [Fact]
        public void TapOpensYellowSecondTapHoldsGreenLateTapCloses()
        {
            Play(Scenes.Level1);
            // One tap opens the light as yellow; a second holds it green.
            TapLight("LightA");
            Assert.True(Light.isGreen);
            Assert.Equal("Yellow", AnimState("LightALamp"));

            TapLight("LightA");
            Assert.True(Light.IsFullGreen());
            Assert.Equal("Green", AnimState("LightALamp"));

            // After 0.6 seconds, a tap on a held-green light turns it red.
            Player.Wait(.6f);
            TapLight("LightA");
            Assert.False(Light.isGreen);
            Assert.Equal("Red", AnimState("LightALamp"));
            Assert.False(Light.IsFullGreen());
        }

        [Fact]
        public void YellowClosesAfterOneCarButHeldGreenStaysOpen()
        {
            Play(Scenes.Level1);
            // Two cars queue on RoadA before the light opens as yellow.
            WaitFor(() => CarsOn("RoadA").Length == 2);
            TapLight("LightA");
            WaitFor(() => !Light.isGreen);
            Player.Wait(2);
            // Once yellow closes, one car has crossed x 0 and the other waits at x -1.6, within
            // 0.01.
            Assert.Single(CarsOn("RoadA"), c => c.transform.position.x > 0);
            var waiting = CarsOn("RoadA").Single(c => Mathf.Abs(c.transform.position.x + 1.6f) < .01f);

            TapLight("LightA");
            TapLight("LightA");
            // Held green lets the waiting car cross, and the lamp stays Green.
            WaitFor(() => waiting.transform.position.x > 0);
            Assert.Equal("Green", AnimState("LightALamp"));
        }

        [Fact]
        public void OnlyDoubleTapModeIgnoresASingleTap()
        {
            Play(Scenes.Level1);
            Light.OnlyDoubleTapMode = true;
            TapLight("LightA");
            // In this mode a single tap leaves the light closed, but two taps hold it green.
            Assert.False(Light.isGreen);

            TapLight("LightA");
            Assert.True(Light.IsFullGreen());

            Player.Wait(.6f);
            TapLight("LightA");
            Assert.False(Light.isGreen);
        }

        [Fact]
        public void DeactivatedLightTurnsRedAndIgnoresTaps()
        {
            Play(Scenes.Level1);
            TapLight("LightA");
            // Deactivating also removes the light's wave animator, and later taps leave it red.
            Singleton<GameManager>.Instance.DeactivateAllTrafficLights();
            Assert.False(Light.isGreen);
            Assert.Null(Find<Animator>("LightAWave"));

            Player.Wait(.6f);
            TapLight("LightA");
            Assert.False(Light.isGreen);
        }

        [Fact]
        public void PathGroupTriesTheNextLaneWhenOneIsFull()
        {
            Load(Scenes.Level2);
            // A vehicle-tagged collider on the cars' collision layer at (-7.5, 1) fills LaneTop
            // before Start, so both cars must take LaneBottom.
            var parked = new GameObject("Parked", typeof(BoxCollider2D)) { tag = Constant.Tags.Vehicle, layer = LayerMask.NameToLayer("CarCollisionLayer1") };
            parked.transform.position = new Vector3(-7.5f, 1);
            Player.Click("Start");
            WaitFor(() => CarsOn("LaneBottom").Length == 2);
            Assert.Empty(CarsOn("LaneTop"));
        }
    }
}
