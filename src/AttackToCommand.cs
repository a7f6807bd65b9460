using System.Collections.Generic;
using BattleModel;

/// <summary>The order to attack the given targets, as they stood when it was given.</summary>
public class AttackToCommand : Battle.BasicCommand
{
    private readonly List<BattleBasicModel> targets;

    public AttackToCommand(BattleBasicModel owner, List<BattleBasicModel> targets)
        : base(owner)
    {
        this.targets = new List<BattleBasicModel>(targets);
    }

    public override void Execute()
    {
        Owner.Attack(targets);
    }
}
