/// <summary>
/// Names the delays in enemy and friend unit behaviour: starting attacks and updating them when a
/// target moves, protecting, applying skills, and random retreat delays.
/// </summary>
public enum DelayCommandType
{
    EnemyStartNewAttack,
    EnemyUpdateAttackAfterTargetChangeDestination,
    EnemyStartRetreatRandomDelay,
    EnemyCompleteRetreatRandomDelay,
    EnemyTryApplySkill,
    FriendStartProtecting,
    FriendUpdateProtectingWhenTargetChangeDestination,
    FriendRandomDelayToStartAttack,
    FriendDelayToStartAttack,
    FriendDelayToUpdateAttackWhenTargetChangeDestination,
    FriendApplySkill,
    FriendStartRetreatRandomDelay,
    FriendCompleteRetreatRandomDelay
}
