// Stand-in for the Prime31 Facebook plugin: there is never a session; login fails and data calls answer an error.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class P31Error
    {
        public string message;

        public override string ToString()
        {
            return message;
        }
    }
}

public enum FacebookSessionDefaultAudience
{
    Everyone
}

public class FacebookFriend
{
    public string id;
    public string name;
}

public class FacebookMeResult
{
    public string id;
    public string name;
    public string email;
}

public class Facebook
{
    public const string k_NoSession = "No session.";

    public static Facebook instance = new Facebook();

    public void getScores(string userId, Action<string, object> completion)
    {
        completion(k_NoSession, null);
    }

    // No picture without a session: the handler is never called.
    public void fetchProfileImageForUserId(string userId, Action<Texture2D> completion)
    {
    }

    public void graphRequest(string path, Action<string, object> completion)
    {
        completion(k_NoSession, null);
    }

    public void getMe(Action<string, FacebookMeResult> completion)
    {
        completion(k_NoSession, null);
    }

    public void postScore(int score, Action<bool> completion)
    {
        completion(false);
    }
}

public static class FacebookCombo
{
    public static void init()
    {
    }

    public static bool isSessionValid()
    {
        return false;
    }

    public static void loginWithReadPermissions(string[] permissions)
    {
        FacebookManager.LoginFailed();
    }

    public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
    {
    }

    public static void showDialog(string method, Dictionary<string, string> parameters)
    {
    }
}

// No session is ever opened and no dialog is ever shown, so only loginFailedEvent is raised.
public static class FacebookManager
{
    public static event Action sessionOpenedEvent { add { } remove { } }
    public static event Action<Prime31.P31Error> loginFailedEvent;
    public static event Action<string> dialogCompletedWithUrlEvent { add { } remove { } }

    internal static void LoginFailed()
    {
        if (loginFailedEvent != null)
        {
            loginFailedEvent(new Prime31.P31Error { message = Facebook.k_NoSession });
        }
    }
}
