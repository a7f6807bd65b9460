/// <summary>
/// Labels for three modes, Simple, Large and MultiPosition, numbered from 0.
/// </summary>
public enum MultiPositionTypeLabel
{
	Simple_Mode = 0,
	Large_Mode,
	MultiPosition_Mode,
}
