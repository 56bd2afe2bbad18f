namespace TapTraffic.SavedData
{
    /// <summary>
    /// Saved result of a level: Locked, or one above its star count (GameProgress.ToLevelState).
    /// Expert completions add 3, so up to six stars are stored.
    /// </summary>
    public enum LevelState
    {
        Locked = 0,
        ZeroStar = 1,
        OneStar,
        TwoStar,
        ThreeStar,
        FourStar,
        FiveStar,
        SixStar
    }
}
