using System;
using System.Collections.Generic;
using DataModel;

/// <summary>
/// What a hero list screen knows of its heroes: each one's place in the list, whether it is in a deck, the base
/// hero being replaced or the leader, at its level cap, and, when selling, which heroes are chosen and what they
/// fetch together.
/// </summary>
public class HeroSelectCtrl : IDisposable
{
    public enum SceneType
    {
        HeroList,
        HeroListForSell,
        AvatarSelect,
        DeckHeroSelect,
        EnchantHeroSelect,
        StartupSelect
    }

    public class HeroData
    {
        public IHero Hero { get; private set; }
        public bool IsInDeck { get; private set; }
        /// <summary>The hero the screen was opened for (the deck member being replaced).</summary>
        public bool IsBase { get; private set; }
        /// <summary>The base hero leads its deck.</summary>
        public bool IsLeader { get; private set; }
        public bool IsLevelMax { get; private set; }
        public bool IsSelectedHero { get; private set; }

        public HeroData(IHero hero, bool isInDeck, bool isBase, bool isLeader, bool isSelected)
        {
            Hero = hero;
            IsInDeck = isInDeck;
            IsBase = isBase;
            IsLeader = isLeader;
            IsLevelMax = hero.Level >= hero.CurrentLevelCap;
            IsSelectedHero = isSelected;
        }
    }

    private SceneType sceneType;
    private List<IHero> heroes;
    private readonly IHero baseHero;
    private readonly HashSet<long> inDeckHeroes;
    private readonly bool isLeader;
    private readonly List<long> selectedHeros = new List<long>();
    private readonly Dictionary<long, int> selectedPrices = new Dictionary<long, int>();

    public HeroSelectCtrl(SceneType sceneType, IList<IHero> heroes, IHero baseHero, HashSet<long> inDeckHeroes, bool isLeader)
    {
        this.sceneType = sceneType;
        this.heroes = new List<IHero>(heroes);
        this.baseHero = baseHero;
        this.inDeckHeroes = inDeckHeroes;
        this.isLeader = isLeader;
    }

    /// <summary>The ids of the heroes chosen for sale, in the order chosen.</summary>
    public List<long> SelectedHeros
    {
        get { return selectedHeros; }
    }

    /// <summary>The social points the chosen heroes fetch together.</summary>
    public long TempSocialPoint
    {
        get
        {
            long total = 0;
            foreach (int price in selectedPrices.Values)
            {
                total += price;
            }
            return total;
        }
    }

    public bool IsAbleToSell
    {
        get { return selectedHeros.Count > 0; }
    }

    public bool IsAllHeroInDeck
    {
        get { return heroes.TrueForAll(IsInDeck); }
    }

    /// <summary>The hero at the index of the list, or null past its ends.</summary>
    public HeroData GetHeroData(int index)
    {
        if (index < 0 || index >= heroes.Count)
        {
            return null;
        }
        IHero hero = heroes[index];
        bool isBase = baseHero != null && baseHero.person_hero_id == hero.person_hero_id;
        bool isSelected = sceneType == SceneType.HeroListForSell && selectedHeros.Contains(hero.person_hero_id);
        return new HeroData(hero, IsInDeck(hero), isBase, isBase && isLeader, isSelected);
    }

    /// <summary>Chooses the hero at the index for sale, or lets it go if it was chosen.</summary>
    public void ToggleSelect(int index)
    {
        if (index < 0 || index >= heroes.Count)
        {
            return;
        }
        IHero hero = heroes[index];
        if (selectedHeros.Remove(hero.person_hero_id))
        {
            selectedPrices.Remove(hero.person_hero_id);
        }
        else
        {
            selectedHeros.Add(hero.person_hero_id);
            selectedPrices[hero.person_hero_id] = hero.Price;
        }
    }

    public void ClearSelectedHero()
    {
        selectedHeros.Clear();
        selectedPrices.Clear();
    }

    public void UpdateSceneType(SceneType sceneType)
    {
        this.sceneType = sceneType;
    }

    /// <summary>Takes the list anew; chosen heroes no longer owned are let go.</summary>
    public void UpdateHeroData(IList<IHero> heroes)
    {
        this.heroes = new List<IHero>(heroes);
        HashSet<long> owned = new HashSet<long>();
        foreach (IHero hero in Model.Instance.D.DeckService.GetOwnHeroes())
        {
            owned.Add(hero.person_hero_id);
        }
        foreach (long id in selectedHeros.ToArray())
        {
            if (!owned.Contains(id))
            {
                selectedHeros.Remove(id);
                selectedPrices.Remove(id);
            }
        }
    }

    /// <summary>Puts the changed hero in place of the one with its id.</summary>
    public void UpdateHeroData(IHero hero)
    {
        int index = heroes.FindIndex(h => h.person_hero_id == hero.person_hero_id);
        if (index < 0)
        {
            return;
        }
        heroes[index] = hero;
        if (selectedPrices.ContainsKey(hero.person_hero_id))
        {
            selectedPrices[hero.person_hero_id] = hero.Price;
        }
    }

    public void Dispose()
    {
        heroes.Clear();
        ClearSelectedHero();
    }

    private bool IsInDeck(IHero hero)
    {
        return inDeckHeroes != null ? inDeckHeroes.Contains(hero.person_hero_id) : hero.IsInDeck;
    }
}
