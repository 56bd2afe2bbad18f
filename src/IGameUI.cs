namespace TapTraffic
{
    /// <summary>
    /// A screen of the level's UI that can be shown and hidden as a whole.
    /// </summary>
    public interface IGameUI
    {
        void ActivateUI();
        void DeactivateUI();
    }
}
