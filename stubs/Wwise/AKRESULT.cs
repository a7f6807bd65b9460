// Stand-in for Wwise's AKRESULT: the result codes that the sound engine's calls return.
public enum AKRESULT
{
    AK_NotImplemented = 0,
    AK_Success = 1,
    AK_Fail = 2,
}
