using Mono.Data.Sqlite;
using Xunit;

/// <summary>
/// The name entry of a new player (RegisterUI) rejects a name through the NG word master.
/// </summary>
public class NgWordTests
{
    [Fact]
    public void NameContainingABannedWordIsRejectedWhateverItsCase()
    {
        using (var conn = new SqliteConnection("Data Source=:memory:"))
        {
            conn.Open();
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "CREATE TABLE ng_word_m (id INTEGER, word TEXT); INSERT INTO ng_word_m VALUES (1, 'bad');";
                cmd.ExecuteNonQuery();
            }
            var repo = new NgWordMasterRepositorySqlite(conn);
            Assert.True(repo.Contains("xBADx"));
            Assert.False(repo.Contains("good"));
        }
    }
}
