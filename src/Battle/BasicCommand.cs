using System.Collections.Generic;
using BattleModel;

namespace Battle
{
    /// <summary>
    /// An order given in battle. Making one queues it; the queue is carried out once a frame by
    /// ExecuteCommands, in the order the orders were given. Orders given while the queue runs wait
    /// for the next frame.
    /// </summary>
    public abstract class BasicCommand
    {
        private static readonly List<BasicCommand> commands = new List<BasicCommand>();

        protected BasicCommand(BattleBasicModel owner)
        {
            Owner = owner;
            commands.Add(this);
        }

        /// <summary>The model the order is given to, if any.</summary>
        public BattleBasicModel Owner { get; private set; }

        public abstract void Execute();

        public static void ExecuteCommands()
        {
            var queued = commands.ToArray();
            commands.Clear();
            for (int i = 0; i < queued.Length; i++)
            {
                queued[i].Execute();
            }
        }

        /// <summary>Drops the orders not yet carried out.</summary>
        public static void Clean()
        {
            commands.Clear();
        }
    }
}
