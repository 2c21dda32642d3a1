/// <summary>
/// Every sound the game plays. SoundManager indexes its clips and groups lists by these values, so
/// both lists hold one entry per value, in this order.
/// </summary>
public enum AudioTypes
{
    GameStart,
    GameEnd,
    ButtonClick,
    MenuError,
    RingPass,
    Break,
    TargetSplat,
    Fall,
    LongJump,
    TimeNormal,
    ClockTick,
    BullseyeMenu,
    RubyGained,
    CollectRubyFinal,
    Reward
}
