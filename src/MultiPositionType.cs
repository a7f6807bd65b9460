/// <summary>
/// Multi-position modes: single source 0, multiple sources 1, multiple directions 2.
/// </summary>
public enum MultiPositionType
{
	MultiPositionType_SingleSource = 0,
	MultiPositionType_MultiSources = 1,
	MultiPositionType_MultiDirections = 2,
}
