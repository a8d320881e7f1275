// Stand-in for the Firebase SDK's app and sign-in parts (Firebase, Firebase.Auth): a sign-in
// service on this machine. A Facebook credential signs in the user that the Facebook stand-in
// logged in ("fb-" + Facebook id, with the Facebook name); an e-mail signs in a user named after it.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Facebook.Unity;
using UnityEngine;

namespace Firebase
{
    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
    }
}

namespace Firebase.Auth
{
    public class Credential
    {
        internal string token;
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken) { return new Credential { token = accessToken }; }
    }

    public class FirebaseUser
    {
        public string UserId { get; internal set; }
        public string DisplayName { get; internal set; }
    }

    public class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

        public FirebaseUser CurrentUser { get; private set; }

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            AccessToken fb = AccessToken.CurrentAccessToken;
            if (credential == null || fb == null || credential.token != fb.TokenString)
                return Answer(null, "The supplied auth credential is malformed or has expired.");
            return Answer(new FirebaseUser { UserId = "fb-" + fb.UserId, DisplayName = fb.userName }, null);
        }

        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
                return Answer(null, "The email address or password is empty.");
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(email.ToLowerInvariant()));
            string id = "em-" + Convert.ToHexString(hash, 0, 10).ToLowerInvariant();
            return Answer(new FirebaseUser { UserId = id, DisplayName = email.Split('@')[0] }, null);
        }

        public void SignOut() { CurrentUser = null; }

        /// <summary>Signs the user in (or fails) at the next frame, then completes the task.</summary>
        Task<FirebaseUser> Answer(FirebaseUser user, string error)
        {
            var source = new TaskCompletionSource<FirebaseUser>();
            StandInEngine.NextFrame(() =>
            {
                if (user == null)
                {
                    source.SetException(new Exception(error));
                    return;
                }
                CurrentUser = user;
                source.SetResult(user);
            });
            return source.Task;
        }
    }
}
