/// <summary>
/// Error levels start at 1, so ErrorLevel_Error is 2 and ErrorLevel_All is 3.
/// </summary>
public enum ErrorLevel
{
	ErrorLevel_Message = 1,
	ErrorLevel_Error,
	ErrorLevel_All,
};
