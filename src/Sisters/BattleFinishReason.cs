/*
 * Win reasons are 1 to 5, loss reasons 11 to 13, and the other endings 21 and 22.
 */
namespace Sisters
{
    public enum BattleFinishReason
    {
        WIN_SOLDIER = 1,
        WIN_BUILD = 2,
        WIN_TIME = 3,
        WIN_GIVE_UP = 4,
        WIN_ROB_ENOUGH = 5,
        LOSE_SOLDIER = 11,
        LOSE_GIVE_UP = 12,
        LOSE_ROB_ENOUGH = 13,
        RETIRED = 21,
        EXPIRED = 22
    }
}
