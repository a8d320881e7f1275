/*
 * Lists open game rooms as cells under a parent object and asks to join one. Listing fetches
 * tables through the matchmaking layer and rebuilds the cell dictionary on each callback. Joining
 * sends a table request. Its approval callback hands the table to the table panel through
 * BrateDorDbEg.curInstance, which must already be set by that panel's Start.
 */
using BrateDor.Db;
using BrateDor.Multiplayer;
using System.Collections.Generic;
using UnityEngine;

public class BrateDorDbEgRooms : MonoBehaviour
{
    public GameObject cellPrefab;
    public GameObject roomsTable;
    public GamesDatabase.GameType mGameType = GamesDatabase.GameType.PaperChase;
    /// <summary>
    /// Keyed by room ID, so a room appears once per fetch; the whole dictionary is replaced, not
    /// appended to, on every fetch result.
    /// </summary>
    Dictionary<string, BrateDorDbEgRoomCell> cells = new Dictionary<string, BrateDorDbEgRoomCell>();

    public void actBack()
    {
        gameObject.SetActive(false);
        // Hiding the panel is paired with cancelling any pending table request made from it.
        LCFireMatchMaking.cancelTableRequest(true);
    }

    public void actListGameRoomsSimple()
    {
        gameObject.SetActive(true);
        System.Action<Dictionary<string, TablesPub.Root>> fetchRoomsAction = delegate (Dictionary<string, TablesPub.Root> rooms)
          {
              // An empty result (null) lists no rooms, so the rows from the previous fetch are
              // cleared too.
              if (rooms == null)
              {
                  rooms = new Dictionary<string, TablesPub.Root>();
              }
              Debug.Log("actListGameRoomsSimple(): rooms: " + rooms.Count);

              // Clear the dic
              foreach (var cl in cells.Values)
              {
                  // Old cells are destroyed before new ones are built, so the list never mixes
                  // rooms from two fetches; for example, 3 old rooms followed by 2 new ones leave
                  // exactly 2 cells.
                  Destroy(cl.gameObject);
              }
              cells = new Dictionary<string, BrateDorDbEgRoomCell>();

              foreach (var roomID in rooms.Keys)
              {
                  GameObject go = GameObject.Instantiate(cellPrefab, roomsTable.transform);
                  BrateDorDbEgRoomCell roomCell = go.GetComponent<BrateDorDbEgRoomCell>();
                  // Only instances that carry the cell component are tracked in cells, and so only
                  // those are removed by the next fetch.
                  if (roomCell != null)
                  {
                      roomCell.setupData(rooms[roomID], mGameType, roomID);
                      cells[roomID] = roomCell;
                  }
              }
          };
        LCFireMatchMaking.fetchTables(mGameType, BrateDorPubLocation.NEW, fetchRoomsAction);
    }

    public void actRequestTable(GamesDatabase.GameType gameType, BrateDor.Db.TablesPub.Root tableObj)
    {
        gameObject.SetActive(true);
        // Captured by both callbacks below: it is set when the approval arrives and read by the
        // creation callback.
        bool didCallbackJoin = false;

        System.Action<string, string> clearOldReqAction = delegate (string oldReqError, string tableIDPassed)
        {
            Debug.Log("clearOldReqAction: Error? " + oldReqError + " tableID? " + tableIDPassed);
        };

        System.Action<string, string> reqCreatedAction = delegate (string tableIDApproved, string errorMsg)
        {
            Debug.Log("reqCreatedAction(): TableID Approved: " + tableIDApproved + " Error Msg: " + errorMsg);
            if (!string.IsNullOrEmpty(errorMsg))
            {
                Debug.Log("reqCreatedAction: " + errorMsg);
                return;
            }
            // A callback for a table other than the one requested is ignored.
            if (tableObj.tableID != tableIDApproved)
            {
                Debug.Log("reqCreatedAction: Incorrect table ID");
                return;
            }

            if (didCallbackJoin == false)
            {
            }
        };

        System.Action<string, string> reqApprovedAction = delegate (string tableIDApproved, string errorMsg)
        {
            // Set before the checks, so an approval that carries an error still counts as a
            // callback.
            didCallbackJoin = true;
            Debug.Log("reqApprovedAction(): TableID Approved: " + tableIDApproved + " Error Msg: " + errorMsg);
            if (!string.IsNullOrEmpty(errorMsg))
            {
                Debug.Log("reqApprovedAction: " + errorMsg);
                return;
            }
            if (tableObj.tableID != tableIDApproved)
            {
                Debug.Log("reqApprovedAction: Incorrect table ID");
                return;
            }
            // Only an approval for the requested table with no error opens the table panel.
            BrateDorDbEg.curInstance.insTable.actTableJoined(tableObj, gameType);
        };

        // The creation, approval and clear-old-request callbacks are passed in that order.
        LCFireMatchMaking.requestTable(gameType, tableObj, 0, reqCreatedAction, reqApprovedAction, clearOldReqAction);
    }
}
