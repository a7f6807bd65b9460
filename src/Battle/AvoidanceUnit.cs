/*
 * Pairs a GameObject with a radius and a graph tag; Bounds reads the object's collider on every
 * access, so it follows the object as it moves.
 */
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// AvoidanceUnit.
	/// </summary>
	public class AvoidanceUnit
	{
		public AvoidanceUnit( GameObject go, float radius, int tag )
		{
			this.tag		= tag;
			this.radius		= radius;
			// The diameter is kept at twice the radius here and in the Radius setter.
			this.diameter	= this.radius * 2;
			this.go			= go;
		}

		private int tag;
		public GameObject Target {get{ return this.go;}}
		public int Tag {get{return this.tag;}}

		private float radius;
		private float diameter;
		public float Radius {get{return this.radius;} set{ if( value > 0 || this.radius != value ) { 
					this.radius = value;
					this.diameter = this.radius*2;
				}}}

		private readonly GameObject go;
		public Bounds Bounds {get{ return this.go.collider.bounds;}}
	}
}
