using System;
using System.Collections.Generic;
using System.Linq;
using DataModelImplements;

namespace Sisters
{
    /// <summary>
    /// The town commands not yet sent to the server, numbered on from the last id the server
    /// knows. Every command added this session is also backed up, so a queue that was never
    /// saved can be sent again after the next login.
    /// </summary>
    public class CommandQueue
    {
        private readonly List<InteriorCommand> queue = new List<InteriorCommand>();
        private readonly List<InteriorCommand> unsaved = new List<InteriorCommand>();

        public CommandQueue(long last_command_id)
        {
            LastId = (int)last_command_id;
        }

        public int LastId { get; private set; }

        public int SynchronizeCount { get; set; }

        public int Count { get { return queue.Count; } }

        public bool HaveUpdateTutorialCommand
        {
            get { return queue.Any(c => c.code == CommandCode.update_tutorial_progress); }
        }

        public InteriorCommand GetLastCommand()
        {
            return queue.Count == 0 ? null : queue[queue.Count - 1];
        }

        /// <summary>
        /// Takes every queued command out, in the form interior/save sends.
        /// </summary>
        public List<Dictionary<string, object>> PopAll()
        {
            var commands = queue.Select(c => c.Serialize()).ToList();
            queue.Clear();
            return commands;
        }

        public void Clear()
        {
            queue.Clear();
            unsaved.Clear();
        }

        /// <summary>
        /// Queues commands restored from the backup; null adds nothing.
        /// </summary>
        public void SetCommands(List<InteriorCommand> commands)
        {
            if (commands == null)
            {
                return;
            }
            foreach (var command in commands)
            {
                queue.Add(command);
                unsaved.Add(command);
                LastId = Math.Max(LastId, (int)command.command_id);
            }
        }

        private void Add(CommandCode code, Dictionary<string, object> data)
        {
            LastId++;
            var command = new InteriorCommand(LastId, code, G.Clock.Now, data);
            queue.Add(command);
            unsaved.Add(command);
            InteriorCommandManager.Instance.Backup(unsaved);
        }

        public void AddPersonData(Dictionary<string, object> changed_dict, List<string> removed_keys)
        {
            Add(CommandCode.person_data, new PersonDataResult(changed_dict, removed_keys).Serialize());
        }

        public void BuyResource(int used_money, ResourceSet added_resource, bool immediate)
        {
            Add(CommandCode.buy_resource, new BuyResourceResult(used_money, added_resource).Serialize());
        }

        public void ChargeSoldiers(List<PersonSoldier> added_soldiers_list, int used_money, bool immediate)
        {
            Add(CommandCode.charge_soldiers, new ChargeSoldiersResult(added_soldiers_list, used_money).Serialize());
        }

        public void ChangeCivilization(int civilization_id)
        {
            Add(CommandCode.change_civilization, new ChangeCivilizationResult(civilization_id).Serialize());
        }

        public void ChangeCivilizationCharged(int civilization_id, int used_money)
        {
            Add(CommandCode.change_civilization_charged, new ChangeCivilizationChargedResult(civilization_id, used_money).Serialize());
        }

        public void CivilizationIncreaseAge(int civilization_id, int time, ResourceSet cost)
        {
            Add(CommandCode.civilization_increase_age, new Dictionary<string, object>()
            {
                { "civilization_id", civilization_id }, { "time", time }, { "cost", cost.Serialize() }
            });
        }

        public void CivilizationShortenTime(int civilization_id, long time, int used_money)
        {
            Add(CommandCode.civilization_shorten_time, new Dictionary<string, object>()
            {
                { "civilization_id", civilization_id }, { "time", time }, { "used_money", used_money }
            });
        }

        public void UnlockTechnology(int technology_m_id, int civilization_point)
        {
            Add(CommandCode.unlock_technology, new Dictionary<string, object>()
            {
                { "technology_m_id", technology_m_id }, { "civilization_point", civilization_point }
            });
        }

        public void ProduceSoldierStartTraining(int building_id, int soldier_m_id, int period, long total_time, int number, ResourceSet cost)
        {
            Add(CommandCode.produce_soldier_start_training, new Dictionary<string, object>()
            {
                { "building_id", building_id }, { "soldier_m_id", soldier_m_id }, { "period", period },
                { "total_time", total_time }, { "number", number }, { "cost", cost.Serialize() }
            });
        }

        public void ProduceSoldierStopTraining(int building_id, int soldier_m_id, int number, ResourceSet restored_resource)
        {
            Add(CommandCode.produce_soldier_stop_training, new Dictionary<string, object>()
            {
                { "building_id", building_id }, { "soldier_m_id", soldier_m_id }, { "number", number },
                { "restored_resource", restored_resource.Serialize() }
            });
        }

        public void ProduceSoldierShortenTime(int used_money, int building_id, long time, int soldier_m_id, bool immediate = false)
        {
            Add(CommandCode.produce_soldier_shorten_time, new Dictionary<string, object>()
            {
                { "used_money", used_money }, { "building_id", building_id }, { "time", time },
                { "soldier_m_id", soldier_m_id }
            });
        }

        public void ProduceSoldierTrainingCounter(int building_id, int soldier_m_id, int number)
        {
            Add(CommandCode.produce_soldier_training_counter, new Dictionary<string, object>()
            {
                { "building_id", building_id }, { "soldier_m_id", soldier_m_id }, { "number", number }
            });
        }

        /// <summary>
        /// A command of the town (a building's record or a trade), queued as it is given.
        /// </summary>
        public void CityCommand(CommandCode code, Dictionary<string, object> data)
        {
            Add(code, data);
        }

        public void UpdateTutorialProgress(TutorialProgress tutorial_progress)
        {
            Add(CommandCode.update_tutorial_progress, new Dictionary<string, object>()
            {
                { "tutorial_progress", (int)tutorial_progress }
            });
        }
    }
}
