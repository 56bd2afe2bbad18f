namespace TapTraffic.Tutorial {
    /// <summary>
    /// One step of the tutorial. TutorialManager starts it with Init, and TutorialEventGenerator
    /// forwards the level's events to it.
    /// </summary>
    public interface ITutorialState {
        void Init();
        void OnAccident();
        void OnCarAngry();
        void OnCarFinish();
        void OnTrafficLightDoubleTap();
        void OnTrafficLightTap();
    }
}
