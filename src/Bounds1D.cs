using UnityEngine;

/// <summary>
/// Structure of 1 dimensional bounding box.
/// <para>This struct is invented as a part of modification of NGUI's class UIScrollView.</para>
/// </summary>
public struct Bounds1D
{
	public float center ;

	/// <summary>
	/// The extent is kept non-negative by every setter and constructor. Negative inputs are
	/// mirrored, and shrinking is clamped to zero.
	/// </summary>
	private float mExtent ;

	/// <summary>
	/// An arbitrary position inside of bounding box.
	/// </summary>
	public float position ;


	public Bounds1D ( float center , float extent )
	{
		this.center = center ;

		// A negative extent is flipped, so Bounds1D(0, -3) spans -3 to 3.
		if ( extent < 0f ) {
			mExtent = - extent ;
		}
		else {
			mExtent = extent ;
		}

		this.position = center ;
	}


	public Bounds1D ( float center , float extent , float position )
	{
		this.center = center ;

		if ( extent < 0f ) {
			mExtent = - extent ;
		}
		else {
			mExtent = extent ;
		}

		this.position = position ;
	}


	/// <summary>
	/// Half size.
	/// </summary>
	public float extent {
		get {
			return mExtent ;
		}
		set {
			if ( 0f <= value ) {
				mExtent = value ;
			}
			else {
				mExtent = - value ;
			}
		}
	}

	/// <summary>
	/// Full size.
	/// </summary>
	public float size {
		get {
			return mExtent * 2f ;
		}
		set {
			// Size 0 goes through the else branch and gives extent 0. Size -4 gives extent 2.
			if ( 0f < value ) {
				mExtent = 0.5f * value ;
			}
			else {
				mExtent = - 0.5f * value ;
			}
		}
	}

	/// <summary>
	/// The right-most point of bounding box.
	/// </summary>
	public float max {
		get {
			return center + mExtent ;
		}
		set {
			// If the new max is below min, the box collapses to the single point value and min
			// moves with it.
			if ( value < min )
			{
				center = value ;
				mExtent = 0f ;
			}
			else
			{
				// Otherwise min stays fixed. For example, with min 2 and value 6, center becomes 4
				// and extent 2.
				center = ( min + value ) * 0.5f ;
				mExtent = value - center ;
			}
		}
	}

	/// <summary>
	/// The left-most point of bounding box.
	/// </summary>
	public float min {
		get {
			return center - mExtent ;
		}
		set {
			// If the new min is above max, the box collapses to a point at value; otherwise max
			// stays fixed.
			if ( max < value )
			{
				center = value ;
				mExtent = 0f ;
			}
			else
			{
				center = ( max + value ) * 0.5f ;
				mExtent = center - value ;
			}
		}
	}


	/// <summary>
	/// Returns whether the passed coordinate is inside of bounding box.
	/// </summary>
	/// <param name="point">Coordinate.</param>
	public bool Contains ( float point )
	{
		return ( min <= point ) && ( point <= max ) ;
	}

	/// <summary>
	/// Returns whether the passed bounds are all inside of bounding box.
	/// </summary>
	/// <param name="bounds">Bounds.</param>
	public bool Contains ( Bounds1D bounds )
	{
		return ( min <= bounds.min ) && ( bounds.max <= max ) ;
	}

	/// <summary>
	/// Expands the bounding box.
	/// </summary>
	/// <param name="amount">Expansion size.</param>
	public void Expand ( float amount )
	{
		mExtent += amount ;

		// A negative amount shrinks the box, but never below zero width.
		if ( mExtent < 0f ) {
			mExtent = 0f ;
		}
	}

	/// <summary>
	/// Shift the bounding box.
	/// </summary>
	/// <param name="amount">Shifting size.</param>
	public void Shift ( float amount )
	{
		center += amount ;
		position += amount ;
	}

	/// <summary>
	/// Encapsulate the passed position.
	/// <para>This method includes the expansion of bounding box.</para>
	/// </summary>
	/// <param name="point">Point.</param>
	public void Encapsulate ( float point )
	{
		// Only one side can move, because a point cannot be both below min and above max.
		if ( point < min ) {
			min = point ;
		}
		else if ( max < point ) {
			max = point ;
		}
	}

	/// <summary>
	/// Encapsulate the passed bounds.
	/// <para>This method includes the expansion of bounding box.</para>
	/// </summary>
	/// <param name="bounds">Bounds.</param>
	public void Encapsulate ( Bounds1D bounds )
	{
		if ( bounds.min < min ) {
			min = bounds.min ;
		}
		if ( max < bounds.max ) {
			max = bounds.max ;
		}
	}

	/// <summary>
	/// 1D remove.
	/// Remove passed bounds from the bounding box.
	/// </summary>
	/// <returns><c>true</c>, if remove was successful, <c>false</c> otherwise.</returns>
	/// <param name="bounds">Bounds.</param>
	public bool Remove ( Bounds1D bounds )
	{
		// max shrinks by the part of bounds above position, and min grows by the part below it.
		// Both are measured against this box's position, not bounds' center, and the method always
		// returns true.
		max = max - bounds.LargerPart( position ) ;
		min = min + bounds.SmallerPart( position ) ;

		return true ;
	}


	/// <summary>
	/// Gets the part which the passed coordinate is located at larger position.
	/// </summary>
	/// <returns>The part.</returns>
	/// <param name="point">Point.</param>
	public float LargerPart ( float point )
	{
		// When the point is below the range, the whole size counts as lying above it. For example,
		// range 0 to 4 with point -1 gives 4.
		if ( point < min ) {
			return size ;
		}
		else if ( point <= max ) {
			return max - point ;
		}
		return 0f ;
	}

	/// <summary>
	/// Gets the part which the passed coordinate is located at smaller position.
	/// </summary>
	/// <returns>The part.</returns>
	/// <param name="point">Point.</param>
	public float SmallerPart ( float point )
	{
		// When the point is above the range, the whole size counts as lying below it. Point 5 on
		// range 0 to 4 gives 4.
		if ( max < point ) {
			return size ;
		}
		else if ( min <= point ) {
			return point - min ;
		}
		return 0f ;
	}

	/// <summary>
	/// Constrains the position so that it remains inside of the bounding box.
	/// </summary>
	public void ConstrainPosition ()
	{
		// Shift and the min/max setters can leave position outside the box; this clamps it to the
		// nearest edge.
		if ( position < min ) {
			position = min ;
		}
		else if ( max < position ) {
			position = max ;
		}
	}


	public override string ToString ()
	{
		return string.Format ("[Bounds1D: max={0} min={1} pos={2}]", max, min, position);
	}
}
