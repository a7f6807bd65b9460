/*
 * Keeps a registry of avoidance units and stamps pathfinding graph tags over the area under each
 * unit's collider bounds. AddAgent gives each unit a distinct tag from a shared static pool.
 * UpdateAgents queues one graph update that first re-applies the previous pass's stamps with tag 0
 * and then stamps every valid unit again. RemoveAgent clears a unit's area and returns its tag to
 * the pool. All graph work runs inside AstarPath.RegisterSafeUpdate callbacks, so it happens after
 * the call that queues it. Initialize must run before Instance is used, and Dispose clears
 * Instance and the tag pool.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// AvoidanceManager.
	/// </summary>
	public class AvoidanceManager : System.IDisposable
	{
		public static AvoidanceManager Instance {
			get;
			private set;
		}

		/// <summary>
		/// Set while a safe update is queued, so repeated UpdateAgents calls don't queue more
		/// callbacks before the first one has run.
		/// </summary>
		private bool isUpdating	= false;
		private bool isAlreadyDispose = false;
		private List<AvoidanceUnit> agents;
		/// <summary>
		/// Update objects applied in the last pass; the next pass re-applies them with tag 0 to
		/// erase their stamp before new positions are stamped.
		/// </summary>
		private IList<AOEGraphUpdateObject> prevUpdates = null;

		private const int startTag = 3;
		/// <summary>
		/// Static and shared by every instance, so tags stay distinct across managers until Dispose
		/// sets the pool to null.
		/// </summary>
		private static IList<int> tags;

		public AvoidanceManager ()
		{
			this.agents			= new List<AvoidanceUnit> ();
			this.prevUpdates	= new List<AOEGraphUpdateObject> ();
		}

		public static void Initialize ()
		{
			Instance = new AvoidanceManager ();
		}

		public void UpdateAgents ()
		{
			// Also runs when no agents remain but old stamps do, so the area of the last removed
			// agent still gets cleared.
			if (!this.isAlreadyDispose && !this.isUpdating
			    && ((this.agents != null && this.agents.Count > 0) || (this.prevUpdates != null && this.prevUpdates.Count > 0))) {

				this.isUpdating = true;

				if (this.prevUpdates == null) {
					this.prevUpdates = new List<AOEGraphUpdateObject> ();
				}

				AstarPath.RegisterSafeUpdate (() => {

					// The callback can run after Dispose, when both lists are already null.
					if (this.isAlreadyDispose) {
						return;
					}

					if (this.prevUpdates != null && this.prevUpdates.Count > 0) {
						for (var i = 0; i < this.prevUpdates.Count; i++) {
							this.prevUpdates [i].modifyTag = true;
							this.prevUpdates [i].overlapTag = 0;
							this.prevUpdates [i].setTag = 0;
							AstarPath.active.UpdateGraphs (this.prevUpdates [i]);
						}
						this.prevUpdates.Clear ();
					}

					for( int i = 0, l = agents.Count; i < l; ++i ) {
						if (this.ValidateAgent (agents [i])) {
							// Each stamp is kept in prevUpdates so the next pass can undo exactly
							// this area; overlapTag is passed as 2.
							this.prevUpdates.Add (this.UpdateTags (agents [i].Radius, agents [i].Bounds, agents [i].Tag, 2));
					    }
				    }
					AstarPath.active.FlushGraphUpdates ();

					// Cleared only here; if the callback returns early after Dispose, Dispose has
					// already reset the flag.
					this.isUpdating = false;

				}, true);
			}
		}

		public AvoidanceUnit AddAgent (GameObject go, float radius )
		{
			if( go.collider == null ) return null;

			if( this.agents == null )
			{
				this.agents = new List<AvoidanceUnit> ();
			}

			// A GameObject that is already registered yields null instead of a second unit.
			if (!this.agents.Exists (agent => {return agent.Target == go;})) {
				var agent = new AvoidanceUnit( go, radius, GetTag() );
				this.agents.Add( agent );
				return agent;
			}

			return null;
		}

		public void RemoveAgent (AvoidanceUnit agent)
		{
			if ( agent == null || this.agents == null || this.agents.Count == 0 )
			{
				return;
			}

			if (ValidateAgent (agent)) {
				// Copied now because the callback runs later; the bounds are those of the collider
				// at removal time.
				var radius	= agent.Radius;
				var bounds	= agent.Bounds;

				AstarPath.RegisterSafeUpdate (() => {
					UpdateTags (radius, bounds, 0, 0);
					AstarPath.active.FlushGraphUpdates ();
				}, true);
			}

			if( this.agents.Contains( agent ) )
			{
				// Frees the tag so GetTag can hand it out again.
				AvoidanceManager.tags.Remove( agent.Tag );
				this.agents.Remove( agent );
			}
		}

		public void Dispose ()
		{
			if (this.isAlreadyDispose) {
				return;
			}

			this.isAlreadyDispose	= true;
			this.isUpdating			= false;

			// clear list of previous update graphs
			if (this.prevUpdates != null) {
				this.prevUpdates.Clear ();
				this.prevUpdates = null;
			}
			// clear agents list
			if (this.agents != null) {
				this.agents.Clear ();
				this.agents = null;
			}
			// clear tags list
			if (AvoidanceManager.tags != null) {
				AvoidanceManager.tags.Clear ();
				AvoidanceManager.tags = null;
			}

			Instance	= null;
		}

		private static int GetTag ()
		{
			if( tags == null ) {
				tags = new List<int>();
			}

			if( tags.Count == 0 )
			{
				tags.Add( startTag );
				return startTag;
			}

			var i = startTag;
			// Finds the smallest unused tag from 3 upward: with 3, 4 and 6 taken, the loop stops
			// at 5.
			for( ; tags.Contains( i ) ; i ++ );
			tags.Add( i );
			return i;
		}

		private AOEGraphUpdateObject UpdateTags( float radius, Bounds bounds, int tag, int overlapTag = 0 )
		{
			var action			= new AOEGraphUpdateObject( radius, bounds );
			action.requiresFloodFill	= false;
			action.modifyTag			= true;
			action.setTag				= tag;
			action.overlapTag			= overlapTag;

			AstarPath.active.UpdateGraphs( action );

			return action;
		}

		private bool ValidateAgent(AvoidanceUnit agent)
		{
			// A destroyed GameObject compares equal to null in Unity, and radii under 1 are
			// skipped, so such units are neither stamped nor cleared.
			if (agent.Target == null || agent.Radius < 1.0f) {

				return false;
			}

			return true;
		}
	}
}
