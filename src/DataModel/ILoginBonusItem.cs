/*
 * One login bonus box: its type, its sprite name and an amount held as a string.
 */
using System;

namespace DataModel
{
    public interface ILoginBonusItem
    {
        LoginBonusType Type { get; }

        string SpriteName { get; }

        String Amount { get; }
    }
}
