/*
 * Defines bit-flag categories. Each member other than Invalid has its own bit, from bit 0 for
 * Default to bit 27 for Marketplace, so values can be OR-combined and tested against a mask.
 */
using System;

namespace Daughters
{
    [Flags]
    public enum CategoryEnum
    {
        /// <summary>
        /// Zero sets no bit, so HasFlag(Invalid) is true for every value; compare with == to detect
        /// it.
        /// </summary>
        Invalid = 0,
        Default = 1 << 0,
        Common = 1 << 1,
        Compose = 1 << 2,
        Technology = 1 << 3,
        Battle = 1 << 4,
        Deck = 1 << 5,
        Alliance = 1 << 6,
        Loading = 1 << 7,
        Objective = 1 << 8,
        Opening = 1 << 9,
        Civilization = 1 << 10,
        Reward = 1 << 11,
        ShaderLoader = 1 << 12,
        BattleResult = 1 << 13,
        Home = 1 << 14,
        Friend = 1 << 15,
        Information = 1 << 16,
        SecretBox = 1 << 17,
        Item =1 << 18,
        PreBattle = 1 << 19,
        Profile = 1 << 20,
        Shop = 1 << 21,
        LoginBonus = 1 << 22,
        Tutorial = 1 << 23,
        Option = 1 << 24,
        Help = 1 << 25,
        Ranking = 1 << 26,
        Marketplace = 1 << 27,
    }
}
