/// <summary>
/// How a ball or road is obtained. BallType and RoadPattern map each one to a MarketState.
/// </summary>
public enum UnlockType
{
    Free,
    Ruby,
    Video,
    FollowBelvotec,
    FollowRuby,
}
