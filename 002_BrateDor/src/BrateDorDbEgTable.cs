/*
 * Panel for acting on a joined or newly created table. It forwards moves, chats, round data,
 * kicks, leaving and public-listing moves to the game and table layers. Each action builds its
 * payload here and leaves storage to those layers.
 */
using BrateDor.Multiplayer;
using UnityEngine;

public class BrateDorDbEgTable : MonoBehaviour
{
    public void actBack()
    {
        gameObject.SetActive(false);
    }

    public void actTableJoined(BrateDor.Db.TablesPub.Root tableObj, GamesDatabase.GameType gameType)
    {
        gameObject.SetActive(true);
        LCFireGame.TableJoined(tableObj, gameType, null);
    }

    public void actCreateNewTable()
    {
        gameObject.SetActive(true);
        string error;
        // CreateNewTable reports failure through the out string; a null or empty string means
        // success.
        BrateDor.Db.TablesPvt.CreateNewTable(Game.gameType, out error);
        // A table that could not be created leaves no panel to act on.
        if (!string.IsNullOrEmpty(error))
        {
            Debug.Log("actCreateNewTable(): Error: " + error);
            gameObject.SetActive(false);
        }
    }

    public void actLeaveTable()
    {
        LCFireGame.LeaveTable(PlayerLeaveMethod.BySelf);
    }

    public void actSendMove()
    {
        BrateDor.Db.TablesPvt.FeedPost newPost = new BrateDor.Db.TablesPvt.FeedPost();
        newPost.baseData.fi = FeedEntryType.MoveMade;
        newPost.baseData.ad = "Move Detail";
        // The move and round posts pass true as the last argument, and the chat passes false.
        LCFireGame.SendInGameAction(null, newPost, true);
    }

    public void actSendChat()
    {
        LCFireGame.SendInGameAction(null, BrateDor.Db.TablesPvt.FeedPost.NewInsatnce(FeedEntryType.Jabs, "Chat Detail"), false);
    }

    public void actSendCards()
    {
        LCFireGame.SendInGameAction(null, BrateDor.Db.TablesPvt.FeedPost.NewInsatnce(FeedEntryType.RoundNew, "Cards Detail"), true);
    }

    public void actKickUser(int position)
    {
        BrateDor.Db.TablesPvt.kickUser(position);
    }

    // In case of abnormal circumstances - we would want to take these measures:
    public void actMoveTableToClosed()
    {
        // Moves the table's public entry to the FULL location; the rooms panel lists only the NEW
        // location.
        BrateDor.Db.TablesPub.MovePubRoomTable(BrateDorPubLocation.FULL);
    }

    public void actMoveTableToOpen()
    {
        // Puts the table's public entry back in the NEW location that the rooms panel fetches.
        BrateDor.Db.TablesPub.MovePubRoomTable(BrateDorPubLocation.NEW);
    }
}
