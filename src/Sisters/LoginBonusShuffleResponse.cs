/*
 * Pairs the updated login bonus state with the rewards from a shuffle and converts both to and
 * from a dictionary. The state is stored as a nested LoginBonusInitialInfo dictionary and the
 * rewards as a list of PersonReward dictionaries.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class LoginBonusShuffleResponse : IDLiteBase
	{	
	    public LoginBonusInitialInfo login_bonus_info;
	    public List<PersonReward> rewards;
	
	    public LoginBonusShuffleResponse(LoginBonusInitialInfo login_bonus_info, List<PersonReward> rewards)
	    {
	        this.login_bonus_info = login_bonus_info;
	        this.rewards = rewards;
	    }
	    
	    
	    public LoginBonusShuffleResponse(Dictionary<string, object> dict)
	    {
	        login_bonus_info = new LoginBonusInitialInfo((Dictionary<string, object>) GetItem(dict, "login_bonus_info"));
	        rewards = GetList(dict, "rewards", o => new PersonReward((Dictionary<string, object>) o));
	    }
	    
	    public override string ToString()
	    {
	        return "LoginBonusShuffleResponse(login_bonus_info=" + login_bonus_info + ", rewards=" + rewards + ")";
	    }
	    
	    /// <summary>
	    /// login_bonus_info is serialized without a null check, so it must be set before this is
	    /// called.
	    /// </summary>
	    public override Dictionary<string, object> Serialize()
	    {
	        return new Dictionary<string, object>
	        {
	        { "login_bonus_info", login_bonus_info.Serialize() }, { "rewards", SerializeList(rewards) }
	        };
	    }
	    
	}
} // namespace Sisters
