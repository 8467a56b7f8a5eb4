using UnityEngine;


/// <summary>
/// Called for each log message with its text, stack trace and level.
/// </summary>
public abstract class BuglyCallback
{
    public abstract void OnApplicationLogCallbackHandler(string condition, string stackTrace, LogType type); //You'd better not to use Debug.Log* APIs within this delegate, unless you want to a recurison call.
}
