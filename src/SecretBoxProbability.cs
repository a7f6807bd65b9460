/*
 * A screen listing a secret box's drop rates by rarity and the heroes each rarity can give, all in
 * one just-in-time list. Show loads the drops for the box ID, opens the prefab with a fade and
 * passes the drops to Setup; on showing, a protocol built from them populates the list, and on
 * hiding the list is emptied and the protocol dropped. The protocol maps one flat index range to
 * rows: a rate header, one rate row per drop, a hero-list header, then for each drop a count row
 * followed by its heroes.
 */
using DataModel;
using Daughters;
using UnityEngine;

public class SecretBoxProbability : UISceneNode
{
    public override string Name
    {
        get
        {
            return "GACHA_PROBABILLITY_REALITY_TITLE";
        }
    }

    public override UISceneAttributes Attributes
    {
        // secret boxの背景が白いので、背景付きの２つを使用する
        get
        {
            return UISceneAttributes.ButtonBack | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame;
        }
    }

    protected override void OnShowing()
    {
        base.OnShowing();
        this.SetupJitContent();
    }
    
    protected override void OnHidden()
    {
        base.OnHidden();
        // Empties the list before dropping the protocol, since returning the rows goes through its
        // Retire.
        this.jitContent.Empty();
        this.jitContent.proto = null;
    }

    public static void Show(ISecretBox secretBox)
    {
        // The drops are fetched before the screen loads and captured by the callback that hands
        // them to Setup.
        ISecretBoxDrop[] secretBoxDrops = Model.Instance.D.SecretBoxService.GetSecretBoxDrops(secretBox.ID);

        UISceneManager.Instance.AddScreen(
            "Prefabs/SecretBox/SecretBoxProbability",
            new TransitionFade(), 
            CategoryEnum.SecretBox, 
            go =>
            {
                go.GetComponent<SecretBoxProbability>().Setup(secretBoxDrops);
            });
    }

    public void Setup(ISecretBoxDrop[] secretBoxDrops)
    {
        this.secretBoxDrops = secretBoxDrops;
    }

    private void SetupJitContent()
    {
        // A fresh protocol is built on each showing from the drops stored by Setup.
        this.jitContent.proto = new SecretBoxProbabilityProtocol(this.jitContent.transform, this.secretBoxDrops);
        this.jitContent.Populate(0, 0f, 0f);
    }

    private class SecretBoxProbabilityProtocol : JITContentProtocol
    {
        /// <summary>
        /// Len is counted once here: two drops with 3 and 5 heroes give 1 + 2 + 1 + (1 + 3) + (1 +
        /// 5) = 14 rows. maxRarity keeps the highest drop rarity so count rows below it get a top
        /// margin.
        /// </summary>
        public SecretBoxProbabilityProtocol(Transform container, ISecretBoxDrop[] secretBoxDrops)
        {
            this.container = container;
            this.secretBoxDrops = secretBoxDrops;

            // ドロップ確率の最大レアリティを取得
            this.maxRarity = 0;

            // レアリティ出現確率リストのヘッダ部分
            this.len = 1;
            // レアリティ出現確率リスト
            this.len += secretBoxDrops.Length;
            // 排出ヒーローリストのヘッダ部分
            this.len += 1;

            // 排出ヒーローリスト
            foreach (var drop in secretBoxDrops)
            {
                // レアリティ毎のリスト
                this.len++;
                // ヒーローのリスト
                this.len += drop.Heroes.Length;

                if (this.maxRarity < drop.Rarity)
                {
                    this.maxRarity = drop.Rarity;
                }
            }
        }

        public override UIWidget CellAt(int index)
        {
            GameObject go = this.SpawnByIndex(index);
            if (go == null)
            {
                return null;
            }
            return go.GetComponent<UIWidget>();
        }

        public override int Len
        {
            get
            {
                return this.len;
            }
        }

        public override void Retire(UIWidget cell)
        {
            // Gives the row back to ResourceManager, the counterpart of the Spawn calls below.
            ResourceManager.Unspawn(cell.gameObject);
        }
        
        private GameObject SpawnByIndex(int index)
        {
            // Negative indices get no cell.
            if (index < 0)
            {
                return null;
            }

            // Each block moves endIndex forward by its row count and startIndex marks its first
            // index, so index - startIndex is the position within that block.
            int startIndex = 0;
            // 確率リストのヘッダ部分を作る
            int endIndex = 0;                
            ++endIndex;
            if (index < endIndex)
            {
                return this.SpawnHeader(DMUtility.GetDicMappedString("GACHA_PROBABILLITY_TITLE"));
            }
                
            // 確率リストを作る
            startIndex = endIndex;
            endIndex += this.secretBoxDrops.Length;
            if (index < endIndex)
            {
                ISecretBoxDrop secretBoxDrop = this.secretBoxDrops[index - startIndex];
                return this.SpawnRarityRate(secretBoxDrop.Rarity, secretBoxDrop.Probability);
            }

            // 当たり一覧リストのヘッダを作る
            startIndex = endIndex;
            endIndex += 1;
            if (index < endIndex)
            {
                return this.SpawnHeader(DMUtility.GetDicMappedString("GACHA_PROBABILLITY_HERO_LIST_TITLE"), true);
            }
                
            startIndex = endIndex;
            // With drops of 3 and 5 heroes, index 4 is the first count row, 5 to 7 its heroes, 8
            // the second count row and 9 to 13 its heroes; index 6 gives Heroes[1] of the first
            // drop.
            foreach (var drop in this.secretBoxDrops)
            {
                // レアリティ毎に、何体出るかを表示
                endIndex++;
                if (index < endIndex)
                {
                    return this.SpawnNumHero(drop.Rarity, drop.Heroes.Length);
                }
                startIndex = endIndex;

                // 出現するヒーローを表示
                endIndex += drop.Heroes.Length;

                if (index < endIndex)
                {
                    return this.SpawnHero(drop.Heroes[index - startIndex]);
                }
                startIndex = endIndex;
            }

            // Indices at or past Len fall through to null.
            return null;
        }

        private GameObject SpawnHeader(string headerText, bool isEnableMargin = false)
        {
            GameObject go = ResourceManager.Spawn(
                "Prefabs/SecretBox/SecretBoxProbabilityHeader",
                this.container,
                CategoryEnum.SecretBox, 
                true);
            
            go.GetComponent<SecretBoxProbabilityHeader>().Setup(headerText, isEnableMargin);
            return go;
        }

        private GameObject SpawnRarityRate(int rarity, double rate)
        {
            GameObject go = ResourceManager.Spawn(
                "Prefabs/SecretBox/SecretBoxProbabilityRarityRate",
                this.container, 
                CategoryEnum.SecretBox, 
                true);

            go.GetComponent<SecretBoxProbabilityRarityRate>().Setup(rarity, rate);
            return go;
        }

        private GameObject SpawnNumHero(int rarity, int numHero)
        {
            GameObject go = ResourceManager.Spawn(
                "Prefabs/SecretBox/SecretBoxProbabilityNumHero",
                this.container, 
                CategoryEnum.SecretBox, 
                true);
            
            // Count rows below the highest rarity get the extra top margin; the highest rarity's
            // row does not.
            go.GetComponent<SecretBoxProbabilityNumHero>().Setup(rarity, numHero, rarity < this.maxRarity);
            return go;
        }

        private GameObject SpawnHero(IHero hero)
        {
            GameObject go = ResourceManager.Spawn(
                "Prefabs/SecretBox/SecretBoxProbabilityHero",
                this.container, 
                CategoryEnum.SecretBox, 
                true);
            
            go.GetComponent<SecretBoxProbabilityHero>().Setup(hero);

            return go;
        }

        private Transform container;
        private ISecretBoxDrop[] secretBoxDrops;

        private int maxRarity;
        private int len;
    }

    [SerializeField]
    private UIJITContent jitContent;

    private ISecretBoxDrop[] secretBoxDrops;
}
