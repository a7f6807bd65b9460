/*
 * Holds one page of a simple tutorial: page number, asset bundle, graphic and a description text
 * resolved once at construction.
 */
using DataModel;

namespace DataModelImplements
{
    public class EasyTutorial : IEasyTutorial
    {
        public EasyTutorial(
            int pageNo,
            string assetBundle,
            string graphic,
            string description)
        {
            this.pageNo = pageNo;
            this.assetBundle = assetBundle;
            this.graphic = graphic;
            // The description argument is used as a lookup key in the UI dictionary; if the lookup
            // yields null or an empty string, the key itself is kept as the text.
            var s = G.uiDicMapping.Get(description);
            this.description = string.IsNullOrEmpty(s)? description : s;
        }
        public int PageNo
        {
            get { return pageNo; }
        }

        public string AssetBundle
        {
            get { return assetBundle; }
        }

        public string Graphic
        {
            get { return graphic; }
        }

        public string Description
        {
            get { return description; }
        }

        private readonly int pageNo;
        private readonly string assetBundle;
        private readonly string graphic;
        private readonly string description;
    }
}
