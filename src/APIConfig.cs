/// <summary>
/// Settings of this build for talking to the game server: the key that signs its replies, the
/// public half of the key pair for the account key exchange, and the master database key.
/// </summary>
public static class APIConfig
{
    public const string responseCommonKey = "LMd0EQpnf1R2b8QuJRYyGFJb1Baocybi";

    public const string rsaPublicKey = "<RSAKeyValue><Modulus>gtUeP5dQzyNuFkcuTiNJu3XU9W1YKbjA89hDB7Ze8wjinbhmBvX0TmB41Ot2Q2G2MSzUXjmnzIB5rdBx8q4jAWgmmrVT2KADtnBI01pCNYS4oooNPu3z0tBUY8cATINOwJGRUDvP84T8LkBbAER+gBmgFdEEn1NEN2DIfYK19wEiI4t0mBnxJEgPa46m45yygw1Q7N5M+YdomStCQA6pL+mRUxZPAAerwHU2PLijoxsTDprKwl3PyiDBMwYDKV2bPO5rOBtdSOKVizW/FrmJ4py1bwcdo10M10NoKf4dcARgdpskzqv26Aw4kvr2r7XgZCmvo7CfjzSoNsXGD1jR5Q==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

    /// <summary>
    /// 32 characters: AES-256 key, and its first 16 characters are the IV.
    /// </summary>
    public const string masterDBKey = "zUQXFoW1ku2Yhe7sWnC2kXqBnolMMnAz";
}
