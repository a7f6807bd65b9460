/// <summary>
/// Whether a preparation step loads or unloads.
/// </summary>
public enum PreparationType
{
	Preparation_Load,
	Preparation_Unload,
}
