/*
 * Holds the result of an SNS login: a success flag plus the SNS id and token, all as public
 * writable fields.
 */
using UnityEngine;

namespace DataModelRemote
{
public class SnsLoginResponse
{
    public bool Succeed;
    public string SnsID;
    public string SnsToken;

    public SnsLoginResponse(
        bool succeed,
        string snsId,
        string snsToken)
    {
        Succeed = succeed;
        SnsID = snsId;
        SnsToken = snsToken;
    }
}
}
