/*
 * Caches five motion tables at construction and resolves motion masters by building a unique name
 * from a prefix plus integer ids. The service methods wrap each found master in MotionData, or
 * return null. States and events are resolved through relation tables: relation rows for a motion
 * id point to state rows, and relation rows for a state id point to event rows. An event's type
 * string selects the wrapper class used for it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataModel;
using DataStorage;
using DataModelImplements;
using Sisters;

namespace DataStorageImplements {

	public class MotionMasterRepositorySqlite : IMotionService, IMotionMasterRepository{

		/// <summary>
		/// Stored, but every lookup below reads only the cached lists filled in the constructor.
		/// </summary>
		IDbConnection conn;

		IList<MotionMaster> motionMasters;
		IList<MotionStateMaster> motionStateMasters;
		IList<MotionStateEventMaster> motionStateEventMasters;

		IList<MotionStateRelationMaster> stateRelationMasters;
		IList<MotionStateEventRelationMaster> eventRelationMasters;

		public MotionMasterRepositorySqlite (IDbConnection conn) {
			this.conn = conn;

			// ToArray takes a snapshot, so later changes to the database are not seen by this
			// instance.
			this.motionMasters = MotionMaster.LoadAll (conn, string.Empty).ToArray ();
			this.motionStateMasters = MotionStateMaster.LoadAll (conn, string.Empty).ToArray ();
			this.motionStateEventMasters = MotionStateEventMaster.LoadAll (conn, string.Empty).ToArray ();
			this.stateRelationMasters = MotionStateRelationMaster.LoadAll (conn, string.Empty).ToArray ();
			this.eventRelationMasters = MotionStateEventRelationMaster.LoadAll (conn, string.Empty).ToArray ();
		}

		#region MotionServiceImplement

		public IMotionData GetHeroMotionEventData( int hero_m_id )
		{
			var motion = GetHeroMotionEvent( hero_m_id );
			// Returns null rather than an empty MotionData when no motion has the computed name,
			// so callers must check for null.
			return ReferenceEquals(motion,null) ? null : new MotionData( motion );
		}

		public IMotionData GetSoldierMotionEventData( int battle_soldier_m_id )
		{
			var motion = GetSoldierMotionEvent( battle_soldier_m_id );
			return ReferenceEquals(motion,null) ? null : new MotionData( motion );
		}
		
		public IMotionData GetWeaponMotionEventData( int battle_weapon_siege_m_id, int civilization_m_id )
		{
			var motion = GetWeaponMotionEvent( battle_weapon_siege_m_id, civilization_m_id );
			return ReferenceEquals(motion,null) ? null : new MotionData( motion );
		}

		public IMotionData GetWorkerMotionEventData( int civilization_m_id, bool is_man, bool has_hammer )
		{
			var motion = GetWorkerMotionEvent( civilization_m_id,  is_man,  has_hammer );
			return ReferenceEquals(motion,null) ? null : new MotionData( motion );
		}

		public IEnumerable<Sisters.CivilizationMaster> GetCivilization()
		{
			// Depends on the global G.technologyMRepos being assigned before this is called.
			return G.technologyMRepos.GetCivilizationMaster();
		}

		#endregion

		#region IMotionMasterRepository implements
		
		public MotionMaster GetHeroMotionEvent( int hero_m_id )
		{
			// Hero id 12 produces "hero_12", matched exactly against uniq_name.
			var uniqName = GetUniqName( "hero", hero_m_id );
			return motionMasters.FirstOrDefault(motion => (motion.uniq_name == uniqName)); 
		}

		public MotionMaster GetSoldierMotionEvent( int battle_soldier_m_id )
		{
			var uniqName = GetUniqName( "soldier", battle_soldier_m_id );
			return motionMasters.FirstOrDefault(motion => (motion.uniq_name == uniqName)); 
		}

		public MotionMaster GetWeaponMotionEvent( int battle_weapon_siege_m_id, int civilization_m_id )
		{
			// Weapon 3 with civilization 2 gives "weapon_3_2"; a civilization of -1 is skipped,
			// giving "weapon_3".
			var uniqName = GetUniqName( "weapon", battle_weapon_siege_m_id, civilization_m_id );
			return motionMasters.FirstOrDefault(motion => (motion.uniq_name == uniqName)); 

		}

		public MotionMaster GetWorkerMotionEvent( int civilization_m_id, bool is_man, bool has_hammer )
		{
			// The booleans become 1 or 0, so civilization 4, a man without a hammer, gives
			// "worker_4_1_0".
			var uniqName = GetUniqName( "worker",  civilization_m_id,  Convert.ToInt32(is_man),  Convert.ToInt32(has_hammer) );
			return motionMasters.FirstOrDefault(motion => (motion.uniq_name == uniqName)); 
		}
		
		/// <summary>
		/// Result order follows the order of the relation rows; a relation pointing at a state id
		/// with no cached row is skipped.
		/// </summary>
		public IList<IMotionStateData> GetDataFromRelation (MotionMaster master){

			var ret = new List<IMotionStateData>();
			// state  
			foreach( var rel in stateRelationMasters.Where(rel => (rel.motion_id == master.id))){
				var state = motionStateMasters.FirstOrDefault( state => state.id == rel.motion_state_id);

				if(state != null){
					ret.Add(new MotionStateData( state ));
				}
			}
			return ret;
		}

		public IList<IMotionStateEventData> GetDataFromEventRelation( MotionStateMaster master ){
			var ret = new List<IMotionStateEventData>();
			// event  
			foreach( var rel in eventRelationMasters.Where(rel => (rel.motion_state_id == master.id))){
				var ev = motionStateEventMasters.FirstOrDefault( ev => ev.id == rel.motion_state_event_id);
				// Matching on the type string is case-sensitive, and any unlisted type falls back
				// to the generic MotionStateEventData. Every wrapper receives the owning state's
				// name.
				switch (ev.type ){

				case "Sound":
					ret.Add( new MotionStateSoundEventData( ev, master.state_name));
					break;
				case "Effect":
					ret.Add( new MotionStateEffectEventData( ev, master.state_name));
					break;
				case "Action":
					ret.Add( new MotionStateActionEventData( ev, master.state_name));
					break;
				case "ThrowEffect":
					ret.Add( new MotionStateThrowEffectEventData( ev, master.state_name));
					break;
				default:
					ret.Add( new MotionStateEventData( ev, master.state_name));
					break;
				}
			}
			return ret;
		}
		
		#endregion

		/// <summary>
		/// Appends each non-negative argument with an underscore, so a negative id means "not part
		/// of the name". For example, ("soldier", 7) gives "soldier_7", and ("soldier", -1) gives
		/// "soldier". Zero is kept.
		/// </summary>
		string GetUniqName( string target, params int[] args)
		{
			for( int i = 0, max = args.Length; i < max; i++ )
			{
				if (args[i] > -1) {
					target = string.Format ("{0}_{1}", target, args[i]);
				}
			}
			return target;
		}
	}
}
