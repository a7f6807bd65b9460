using BattleModel;
using DataModel;

namespace Battle
{
    /// <summary>
    /// The order that lays the ailment of an attacker's on-hit skill on the squad it struck, once
    /// the frame's hits are done. A squad that has fallen meanwhile takes none.
    /// </summary>
    public class AddDebuffCommand : BasicCommand
    {
        private readonly string attackerModelKey;
        private readonly string graphicName;
        private readonly AddEffectSkill skill;

        public AddDebuffCommand(string targetModelKey, string attackerModelKey, string graphicName, AddEffectSkill skill)
            : base(BattleBasicModel.Get(targetModelKey))
        {
            this.attackerModelKey = attackerModelKey;
            this.graphicName = graphicName;
            this.skill = skill;
        }

        public override void Execute()
        {
            var hero = Owner as BattleHeroModel;
            if (hero == null || hero.HeroParam.IsDead)
            {
                return;
            }
            hero.HeroParam.AddDebuff(attackerModelKey, graphicName, skill);
        }
    }
}
