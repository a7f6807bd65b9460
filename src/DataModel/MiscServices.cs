namespace DataModel
{
    /// <summary>
    /// Loading hints come from the loading screen messages in turn, starting at a random one.
    /// </summary>
    public class MiscServices : IMiscServices
    {
        private int next = -1;

        public string GetNextLoadingHint()
        {
            var repos = DataModelImplements.G.messageLoadingScreen;
            int count = repos == null ? 0 : repos.getAllCount();
            if (count == 0)
            {
                return string.Empty;
            }
            next = next < 0 ? new System.Random().Next(count) : (next + 1) % count;
            return repos.Get(next).DicKey;
        }
    }
}
