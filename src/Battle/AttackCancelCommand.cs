using BattleModel;

namespace Battle
{
    /// <summary>The order to drop the targets the model has picked to attack.</summary>
    public class AttackCancelCommand : BasicCommand
    {
        public AttackCancelCommand(BattleBasicModel owner)
            : base(owner)
        {
        }

        public override void Execute()
        {
            Owner.AttackTargets.Clear();
        }
    }
}
