/*
 * Two battle conditions that differ only in their time limit: a campaign level's configured
 * seconds, or a fixed value for async battles.
 */
using Sisters;
using DataModel;

namespace DataModelImplements
{
	public class CampaignCondition : BaseCampaignCondition
	{
		public CampaignCondition(CampaignLevelMaster levelMaster, CampaignConditionMaster conditionMaster, bool isWinCondition)
		{
			this.levelMaster = levelMaster;
			this.conditionMaster = conditionMaster;
			IsWinCondition = isWinCondition;
		}
		
		public override int TimeLimitSec
		{
			get
			{
				return levelMaster.time_limit_sec;
			}
		}
		
		private CampaignLevelMaster levelMaster;
	}
	
	
	public class AsyncBattleCondition : BaseCampaignCondition
	{
		public AsyncBattleCondition(CampaignConditionMaster conditionMaster, bool isWinCondition)
		{
			this.conditionMaster = conditionMaster;
			IsWinCondition = isWinCondition;
		}
		
		public override int TimeLimitSec
		{
			get
			{
				// 1200 seconds, 20 minutes; no level master is held, so this limit cannot vary per
				// level.
				return 1200;
			}
		}
	}
}
