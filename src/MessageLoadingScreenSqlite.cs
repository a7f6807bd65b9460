/*
 * Caches loading-screen messages in table order and exposes their count and access by position.
 */
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

public class MessageLoadingScreenSqlite : IMessageLoadingScreenMasterRepository
{

    MessageLoadingScreenMaster[] messageLoadingScreenMasters;
    IDbConnection conn;


    public MessageLoadingScreenSqlite(IDbConnection conn)
    {

        this.conn = conn;

        messageLoadingScreenMasters = MessageLoadingScreenMaster
            .LoadAll(conn, string.Empty)
            .ToArray();
    }

    public int getAllCount()
    {
        return messageLoadingScreenMasters.Count();
    }

    public MessageLoadingScreenMaster Get(int key)
    {
        // The key is a zero-based array index, not a row id. Valid keys run from 0 to
        // getAllCount() - 1; anything else throws IndexOutOfRangeException.
        var item = messageLoadingScreenMasters[key];

        return item;
    }
}
