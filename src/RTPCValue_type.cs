/// <summary>
/// RTPC value scopes numbered 0 to 3: default, global, game object, unavailable.
/// </summary>
public enum RTPCValue_type
{
	RTPCValue_Default = 0,
	RTPCValue_Global = 1,
	RTPCValue_GameObject = 2,
	RTPCValue_Unavailable = 3,
}
