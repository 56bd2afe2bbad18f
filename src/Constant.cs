/*
 * Shared constants for the game: sprite sorting orders, animator hashes, tag strings, physics
 * layer masks and fade image indices, all set once when each nested class is first used.
 */
using UnityEngine;

namespace TapTraffic
{
    public class Constant
    {
        public class LayerOrder
        {
            /// <summary>
            /// Bridge orders are Road orders plus 10: Road 1, Shadow_Road 2, Car_Road 6,
            /// Status_Road 7 and TrafficLight_Road 10 all stay below Bridge 11, whose matching
            /// orders are 12, 16, 17 and 20. Airplane is 21, above all of them. Shadow sits one
            /// above its ground, and status one above its car.
            /// </summary>
            public static readonly int
                Road = 1,
                Bridge = Road + 10,

                Car_Road = Road + 5,
                Car_Bridge = Bridge + 5,

                Shadow_Road = Road + 1,
                Shadow_Bridge = Bridge + 1,

                Status_Road = Car_Road + 1,
                Status_Bridge = Car_Bridge + 1,

                TrafficLight_Road = Road + 9,
                TrafficLight_Bridge = Bridge + 9,

                Airplane = TrafficLight_Bridge + 1;
        }

        public class Animations
        {
            /// <summary>
            /// Hashes are computed once with Animator.StringToHash so animator calls can pass ints.
            /// Each string must exactly match the parameter or state name in the animator.
            /// </summary>
            public static int
                Light_Yellow = Animator.StringToHash("Yellow"),
                Light_Red = Animator.StringToHash("Red"),
                Light_Green = Animator.StringToHash("Green"),
                TrainLight_Toggle = Animator.StringToHash("Toggle");

            public class CarStatus
            {
                /// <summary>
                /// Tick hashes the same "NearEnd" string that Tags.TickState uses as a plain tag.
                /// </summary>
                public static int
                   Null = Animator.StringToHash("Null"),
                   Moving = Animator.StringToHash("Moving"),
                   Waiting = Animator.StringToHash("Waiting"),
                   VIP = Animator.StringToHash("VIP"),

                   Breakdown = Animator.StringToHash("Breadown"),
                   Breadown_Start = Animator.StringToHash("Status_Breakdown_Start"),
                   Breakdown_Tag = Animator.StringToHash("Status_Breakdown_Tag"),

                   Crashed = Animator.StringToHash("Crashed"),
                   Crashed_Start = Animator.StringToHash("Status_Crash_Start"),

                   Tick = Animator.StringToHash("NearEnd");
            }

            public class UI
            {
                public static int
                  Progress_Gain = Animator.StringToHash("Progress_Gain"),
                  Progress_Lose = Animator.StringToHash("Progress_Lose"),

                  UI_Cross = Animator.StringToHash("Cross");
            }

        }

        public class Tags
        {
            /// <summary>
            /// TrafficLightLeave and TrafficLightCenter are built from TrafficLight, giving
            /// "TrafficLight_Leave" and "TrafficLight_Center".
            /// </summary>
            public static readonly string
                Vehicle = "Vehicle",
                ExtraVehicle = "ExtraVehicle",
                LayerChanger = "Change",
                RoadEnd = "RoadEnd",
                TrafficLight = "TrafficLight",
                TrafficLightLeave = TrafficLight + "_Leave",
                TrafficLightCenter = TrafficLight + "_Center",
                TickState = "NearEnd",
                CarZoom = "CarZoom";
        }

        public class LayerMasks
        {
            /// <summary>
            /// Each mask is resolved from its project layer name when the class is first touched.
            /// </summary>
            public static readonly LayerMask
                CollisionLayer1 = LayerMask.GetMask("CarCollisionLayer1"), CollisionLayer2 = LayerMask.GetMask("CarCollisionLayer2");
        }

        public class FadeImages
        {
            /// <summary>
            /// Indices handed to ScreenFader.ChangeFadeImage through
            /// GameManager.ChangeLevelFadingImage. White is the default in GameManager.LoadAsynced,
            /// and Purple is used for level select.
            /// </summary>
            public const int
                White = 0,
                Purple = 1,
                Green = 2,
                Orange = 3;
        }

    }
}
