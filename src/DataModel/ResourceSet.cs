/*
 * Holds a mutable bundle of four resource amounts (food, wood, stone, gold), with arithmetic,
 * comparison and a piecewise-linear pricing curve. A value can be built from explicit amounts,
 * from a single resource type, or from a PersonPossession. GetData converts it to the
 * Sisters.ResourceSet type. BuyingCost reads twelve tuning values from G.constant on every call,
 * and TotalBuyingCost applies it to each component separately. Because this is a struct, Add and
 * Set change only the instance they are called on, while the operators return new values.
 */
using System;
using UnityEngine;
using Sisters;
using DataModelImplements;

namespace DataModel
{
    public struct ResourceSet
    {
        /// <summary>
        /// Components are not range-checked anywhere and may go negative; valid() and empty() test
        /// the signs afterwards.
        /// </summary>
        private int food;
        private int wood;
        private int stone;
        private int gold;

        public ResourceSet(int food, int wood, int stone, int gold)
        {
            this.food = food;
            this.wood = wood;
            this.stone = stone;
            this.gold = gold;
        }

        /// <summary>
        /// Only the component matching type gets value; for NONE or any other type, all four stay
        /// zero.
        /// </summary>
        public ResourceSet(ResourceType type, int value)
        {
            food = type == ResourceType.FOOD ? value : 0;
            wood = type == ResourceType.WOOD ? value : 0;
            stone = type == ResourceType.STONE ? value : 0;
            gold = type == ResourceType.GOLD ? value : 0;
        }

        public ResourceSet(PersonPossession sister)
        {
            food = sister.food;
            wood = sister.wood;
            stone = sister.stone;
            gold = sister.gold;
        }

        public int Food { get { return food; } }
        public int Wood { get { return wood; } }
        public int Stone { get { return stone; } }
        public int Gold { get { return gold; } }

        /// <summary>
        /// Builds a fresh zero value on every access.
        /// </summary>
        public static ResourceSet Empty { get { return new ResourceSet(0, 0, 0, 0); } }

        /// <summary>
        /// True when no component is negative, so zero amounts pass.
        /// </summary>
        public bool valid()
        {
            return Food >= 0 && Wood >= 0 && Stone >= 0 && Gold >= 0;
        }

        /// <summary>
        /// True when no component is positive, so a set such as (0,-3,0,0) also counts as empty.
        /// </summary>
        public bool empty()
        {
            return Food <= 0 && Wood <= 0 && Stone <= 0 && Gold <= 0;
        }

        public int sum()
        {
            return Food + Wood + Stone + Gold;
        }

        /// <summary>
        /// Prices each component on its own curve and adds the four prices, so (10,0,0,0) costs
        /// BuyingCost(10) and zero components add nothing.
        /// </summary>
        public int TotalBuyingCost
        {
            get
            {
                int sum = 0;
                sum += BuyingCost(food);
                sum += BuyingCost(wood);
                sum += BuyingCost(stone);
                sum += BuyingCost(gold);
                return sum;
            }
        }

        /// <summary>
        /// Maps an amount to a price along a piecewise-linear curve with breakpoints A..F on the
        /// amount axis and prices p..u at those breakpoints. Amounts in (0, A] cost a flat p, and
        /// each later segment interpolates from its lower price toward the next one, rounding to
        /// nearest. For example, with A=10, B=20, p=5 and q=12, x=15 gives 7*5=35, 35/10=3,
        /// remainder 5*2&gt;=10 adds 1, plus 5, for a price of 9.
        /// </summary>
        public static int BuyingCost(int x)
        {
            int A = G.constant.RESOURCE_VALUE_SEGM_A;
            int B = G.constant.RESOURCE_VALUE_SEGM_B;
            int C = G.constant.RESOURCE_VALUE_SEGM_C;
            int D = G.constant.RESOURCE_VALUE_SEGM_D;
            int E = G.constant.RESOURCE_VALUE_SEGM_E;
            int F = G.constant.RESOURCE_VALUE_SEGM_F;
            int p = G.constant.RESOURCE_VALUE_BASE_A;
            int q = G.constant.RESOURCE_VALUE_BASE_B;
            int r = G.constant.RESOURCE_VALUE_BASE_C;
            int s = G.constant.RESOURCE_VALUE_BASE_D;
            int t = G.constant.RESOURCE_VALUE_BASE_E;
            int u = G.constant.RESOURCE_VALUE_BASE_F;

            // Zero costs nothing, and a negative amount matches no branch and reaches the
            // ArgumentException below.
            if (x == 0) return 0;
            else if (0 < x && x <= A) return p;
            else if (A < x && x <= B)
            {
                long v = 0;
                // Integer part of the price rise proportional to how far x lies past A within the
                // segment.
                v += ((q - p) * (x - A)) / (B - A);
                // Adds one when the discarded remainder is at least half the segment width, so
                // halves round up.
                v += (((q - p) * (x - A)) % (B - A)) * 2 >= (B - A) ? 1 : 0;
                v += p;
                return (int)v;
            }
            else if (B < x && x <= C)
            {
                long v = 0;
                v += ((r - q) * (x - B)) / (C - B);
                v += (((r - q) * (x - B)) % (C - B)) * 2 >= (C - B) ? 1 : 0;
                v += q;
                return (int)v;
            }
            else if (C < x && x <= D)
            {
                long v = 0;
                v += ((s - r) * (x - C)) / (D - C);
                v += (((s - r) * (x - C)) % (D - C)) * 2 >= (D - C) ? 1 : 0;
                v += r;
                return (int)v;
            }
            else if (D < x && x <= E)
            {
                long v = 0;
                v += ((t - s) * (x - D)) / (E - D);
                v += (((t - s) * (x - D)) % (E - D)) * 2 >= (E - D) ? 1 : 0;
                v += s;
                return (int)v;
            }
            else if (E < x)
            {
                long v = 0;
                // The long cast makes this product 64-bit, since x has no upper bound here.
                // Amounts beyond F continue along the E-to-F slope.
                v += ((u - t) * (long)(x - E)) / (F - E);
                v += (((u - t) * (long)(x - E)) % (F - E)) * 2 >= (F - E) ? 1 : 0;
                v += t;
                return (int)v;
            }
            else throw new System.ArgumentException();
        }

        /// <summary>
        /// Maps the four resource element types onto ResourceType. Every other element type becomes
        /// NONE, which makes the overload below throw.
        /// </summary>
        public int GetComponentValue(GameElementType type)
        {
            switch (type) {
                case GameElementType.food: return GetComponentValue(ResourceType.FOOD);
                case GameElementType.wood: return GetComponentValue(ResourceType.WOOD);
                case GameElementType.stone: return GetComponentValue(ResourceType.STONE);
                case GameElementType.gold: return GetComponentValue(ResourceType.GOLD);
                default: return GetComponentValue(ResourceType.NONE);
            }
        }

        /// <summary>
        /// Throws NotImplementedException for NONE or for any type other than the four resources.
        /// </summary>
        public int GetComponentValue(ResourceType type)
        {
            switch (type) {
                case ResourceType.FOOD: return Food;
                case ResourceType.WOOD: return Wood;
                case ResourceType.STONE: return Stone;
                case ResourceType.GOLD: return Gold;
                default: throw new System.NotImplementedException(
                    string.Format("GetComponentValue not implemented for {0}", type));
            }
        }

        /// <summary>
        /// Copies the four amounts, in the same order, into a new Sisters.ResourceSet.
        /// </summary>
        public Sisters.ResourceSet GetData()
        {
            return new Sisters.ResourceSet(food, wood, stone, gold);
        }

        /// <summary>
        /// True only when every component covers the target's. For example, (5,5,5,5) is enough for
        /// (5,0,0,0) but not for (6,0,0,0).
        /// </summary>
        public bool IsEnough(ResourceSet targetResource)
        {
            return Food >= targetResource.food
                && Wood >= targetResource.Wood
                && Stone >= targetResource.Stone
                && Gold >= targetResource.Gold;
        }

        /// <summary>
        /// Works per component, so the result can mix values taken from both arguments.
        /// </summary>
        public static ResourceSet min(ResourceSet a, ResourceSet b)
        {
            return new ResourceSet(
                Math.Min(a.Food, b.Food),
                Math.Min(a.Wood, b.Wood),
                Math.Min(a.Stone, b.Stone),
                Math.Min(a.Gold, b.Gold));
        }

        public static ResourceSet max(ResourceSet a, ResourceSet b)
        {
            return new ResourceSet(
                Math.Max(a.Food, b.Food),
                Math.Max(a.Wood, b.Wood),
                Math.Max(a.Stone, b.Stone),
                Math.Max(a.Gold, b.Gold));
        }

        /// <summary>
        /// Changes this instance in place; as a struct, copies held elsewhere are not affected.
        /// </summary>
        public void Add(int food, int wood, int stone, int gold)
        {
            this.food += food;
            this.wood += wood;
            this.stone += stone;
            this.gold += gold;
        }

        public void Set(int food, int wood, int stone, int gold)
        {
            this.food = food;
            this.wood = wood;
            this.stone = stone;
            this.gold = gold;
        }

        public static ResourceSet operator +(ResourceSet a, ResourceSet b)
        {
            return new ResourceSet(a.Food + b.Food, a.Wood + b.Wood, a.Stone + b.Stone, a.Gold + b.Gold);
        }
        public static ResourceSet operator -(ResourceSet a, ResourceSet b)
        {
            return new ResourceSet(a.Food - b.Food, a.Wood - b.Wood, a.Stone - b.Stone, a.Gold - b.Gold);
        }
        public static ResourceSet operator *(ResourceSet a, int b)
        {
            return new ResourceSet(a.Food * b, a.Wood * b, a.Stone * b, a.Gold * b);
        }
        /// <summary>
        /// The int cast truncates each product toward zero, so 7 * 0.5 gives 3 and -7 * 0.5 gives
        /// -3.
        /// </summary>
        public static ResourceSet operator *(ResourceSet a, double b)
        {
            return new ResourceSet((int)(a.Food * b), (int)(a.Wood * b), (int)(a.Stone * b), (int)(a.Gold * b));
        }
        /// <summary>
        /// Returns how many whole copies of b fit in a, as the smallest per-component quotient.
        /// Components where b is zero are skipped. For example, (10,7,0,0)/(3,2,0,0) = min(3,3) =
        /// 3; if b is all zeros, the result stays int.MaxValue.
        /// </summary>
        public static int operator /(ResourceSet a, ResourceSet b)
        {
            int n = int.MaxValue;
            n = Math.Min(n, b.Food != 0 ? a.Food / b.Food : int.MaxValue);
            n = Math.Min(n, b.Wood != 0 ? a.Wood / b.Wood : int.MaxValue);
            n = Math.Min(n, b.Stone != 0 ? a.Stone / b.Stone : int.MaxValue);
            n = Math.Min(n, b.Gold != 0 ? a.Gold / b.Gold : int.MaxValue);
            return n;
        }
    }
}
