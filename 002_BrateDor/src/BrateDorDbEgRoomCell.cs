using BrateDor.Db;
using UnityEngine;

/// <summary>
/// One row in the room list; it keeps the room it was built from so a tap can request that exact
/// table.
/// </summary>
public class BrateDorDbEgRoomCell : MonoBehaviour
{
    public TablesPub.Root roomRef = null;
    public string mRoomID;
    GamesDatabase.GameType mGameType;

    public void setupData(TablesPub.Root roomDetail, GamesDatabase.GameType gameType, string roomID)
    {
        roomRef = roomDetail;
        mRoomID = roomID;
        mGameType = gameType;
    }

    /// <summary>
    /// Relies on BrateDorDbEg.curInstance having been set by its Start; before that this throws.
    /// </summary>
    public void actJoin()
    {
        BrateDorDbEg.curInstance.insRooms.actRequestTable(mGameType, roomRef);
    }
}
