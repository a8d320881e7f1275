/*
 * Drives the account and data tests of the sample screen. It signs in and out of Firebase, reads a
 * test branch, and pushes public and private profiles and friend lists. Table actions are
 * forwarded to the other panels through BrateDorDbEg.curInstance. Async results arrive through
 * ContinueWith callbacks that only log.
 */
using System;
using System.Threading.Tasks;
using Firebase.Auth;
using Firebase.Database;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BrateDorDbEgRoot : MonoBehaviour
{
    public static BrateDorDbEgRoot curInstance;
    // Initial setup. Call as early as you feel safe. 
    private void Start()
    {
        curInstance = this;
    }

    // MARK:- Account Management
    public void actBack()
    {
        SceneManager.LoadScene("LandingPage");
    }

    public void actChangeUser(int userIndex)
    {
        // Selects which sample identity BrateDorImpersonationUtils reports; values outside 2 to 5
        // fall back to user 1.
        BrateDorImpersonationUtils.user = userIndex;
    }

    public bool actSignIn()
    {
        Debug.Log("actSignIn()");
        // authInstance returns null until Firebase is initialised, so in that case sign-in is
        // skipped and false is returned.
        FirebaseAuth fireInstance = BrateDorUtils.authInstance();
        if (fireInstance != null)
        {
            Task<FirebaseUser> signInTask = fireInstance.SignInWithEmailAndPasswordAsync("tester@sample.example", "<TEST_PASSWORD>");
            System.Action<Task<FirebaseUser>> completeAction = delegate (Task<FirebaseUser> task)
            {
                // taskErrorMsg returns null only for a task that completed without an exception,
                // which makes this the success branch.
                string errorMsg = BrateDorUtils.taskErrorMsg(task);
                if (errorMsg != null){ Debug.Log("actSignIn: Error: " + errorMsg); }
                else {
                    FirebaseUser newUser = task.Result;
                    Debug.Log("actSignIn: Result : " + newUser.UserId);
                }
            };
            signInTask.ContinueWith(completeAction);
        }
        // The return only says whether sign-in was started, not whether it succeeded, because the
        // task finishes later.
        return fireInstance != null;
    }
    public void actSignOut()
    {
        Debug.Log("actSignOut()");
        FirebaseAuth fireInstance = FirebaseAuth.DefaultInstance;
        if (fireInstance.CurrentUser != null)
        {
            fireInstance.SignOut();
            Debug.Log("actSignOut: Success");
        }
        else
        {
            Debug.Log("actSignOut: No user");
        }
    }

    public void FetchSample()
    {
        Debug.Log("FetchSample()");
        // Reads the whole unity-tests branch once.
        Task<DataSnapshot> fetchTask = FirebaseDatabase.DefaultInstance.GetReference("unity-tests").GetValueAsync();
        System.Action<Task<DataSnapshot>> completeAction = delegate (Task<DataSnapshot> task)
        {
            // Faulted is checked first because a faulted task also reports IsCompleted as true.
            if (task.IsFaulted)
            {
                Debug.Log("FetchSample: Fault");
            }
            else if (task.IsCompleted)
            {
                // Not so sure if this completion guarantees data changes
                DataSnapshot snapshot = task.Result;
                Debug.Log("FetchSample: Finish: " + snapshot.GetRawJsonValue());
            }
            else if (task.IsCanceled)
            {
                Debug.Log("FetchSample: Cancelled");
            }
            else
            {
                Debug.Log("FetchSample: Unknown");
            }
        };

        fetchTask.ContinueWith(completeAction);
    }

    // MARK:- Database Models
    public void actCreatePublicProfile()
    {
        // The shared profile object is filled with the Facebook ID and the sample name before the
        // push that reads it.
        BrateDor.Db.UsersPub.Root activeProfile = BrateDor.Db.UsersPub.myPubProfile;
        activeProfile.ub = BrateDorUtils.faceUserID;
        activeProfile.nf = BrateDorImpersonationUtils.curUserName;
        BrateDor.Db.UsersPub.pushNewPubProfile();
    }
    public void actUpdateLastSeenPublicProfile()
    {
        BrateDor.Db.UsersPub.pushLastSeen();
    }

    public void actCreatePrivateProfile()
    {
        // As with the public profile, the shared private object is filled before the push.
        BrateDor.Db.UsersPvt.Root newPvt = BrateDor.Db.UsersPvt.myPvtProfile;
        newPvt.fi = BrateDorUtils.faceUserID;
        BrateDor.Db.UsersPvt.pushNewPvtProfile();
    }

    public void actUploadFaceFriends()
    {
        // Uploads the fixed friend list of the currently selected sample user.
        BrateDor.Db.FrndsBook.uploadFaceFriends(BrateDorImpersonationUtils.curUserFriends);
    }

    public void actfetchFaceFriendsWithFriebaseAccount()
    {
        BrateDor.Db.FrndsBook.fetchFriendsListRare();
    }

    public void actUploadFireFriends()
    {
        BrateDor.Db.FrndsFire.uploadFireFriends();
    }

    // MARK:- Tables
    public void actCreateNewTable()
    {
        BrateDorDbEg.curInstance.insTable.actCreateNewTable();
    }

    public void actListGameRooms()
    {
        BrateDorDbEg.curInstance.insRooms.actListGameRoomsSimple();
    }
}
