/*
 * Models failed API and asset-bundle requests as error objects, each giving a short code for the
 * user and a log entry for debugging. BaseWwwError holds the request URL and message and turns the
 * message into a digit code for its two subclasses. ApiProcessError, ApiJsonParseError and
 * ApiHandleError carry a method name and show fixed codes instead. Every constructor writes a
 * summary to GameData.DebugLog, so building the error is itself the logging step.
 */
using System;
using UnityEngine;

/// <summary>
/// APIエラー
/// </summary>
public abstract class BaseError
{
    protected BaseError()
    {
    }
    
    /// <summary>
    /// Shows nothing by default; every concrete error in this file overrides it.
    /// </summary>
    public virtual string getDisplayText()
    {
        return string.Empty;
    }
}

/// <summary>
/// WWWエラー
/// </summary>
public abstract class BaseWwwError : BaseError
{
    protected BaseWwwError()
    {
    }

    public string url { get; set; }

    public string error { get; set; }

    /// <summary>
    /// Maps the message to a code by substring search in the listed order, so the first match wins:
    /// a message naming both ETIMEDOUT and ECONNRESET gives "6". A non-empty message that matches
    /// nothing gives "0", and a null or empty message gives an empty string, which callers treat as
    /// no code.
    /// </summary>
    protected string getErrorString()
    {
        if (error != null && 0 < error.Length)
        {
            if (error.Contains("java.io.FileNotFoundException"))
            {
                return "1";
            }
            if (error.Contains("java.net.UnknownHostException"))
            {
                return "2";
            }
            
            // Android
            if (error.Contains("ENETUNREACH"))
            {
                return "3";
            }
            if (error.Contains("ECONNREFUSED"))
            {
                return "4";
            }
            if (error.Contains("EHOSTUNREACH"))
            {
                return "5";
            }
            if (error.Contains("ETIMEDOUT"))
            {
                return "6";
            }
            if (error.Contains("ECONNRESET"))
            {
                return "7";
            }
            return "0";
        }
        
        return string.Empty;
    }
    
    /// <summary>
    /// Joins URL and message with a colon and writes the text null for a missing part, so it never
    /// throws on a null field.
    /// </summary>
    protected string getDebugErrorString()
    {
        return (url ?? "null") + ":" + (error ?? "null");
    }
}

public sealed class ApiWwwError : BaseWwwError
{
    /// <summary>
    /// Copies URL and error from the finished request; a null request leaves both properties null
    /// and only logs that it was null.
    /// </summary>
    public ApiWwwError(WWW www)
    {
        if (www != null)
        {
            url = www.url;
            error = www.error;
            GameData.DebugLog = string.Format("ApiWwwError:{0} - {1}", url, error);
        }
        else
        {
            GameData.DebugLog = string.Format("ApiWwwError:null");
        }
        
        Debug.Log( ToString() );
    }
    
    /// <summary>
    /// Prefixes the code with A for a WWW failure: a message containing ECONNREFUSED gives
    /// "(エラーA4)", and an empty message gives empty text.
    /// </summary>
    public override string getDisplayText()
    {
        string displayText = string.Empty;

        string errorString = getErrorString();
        if (errorString != null && 0 < errorString.Length)
        {
            displayText += "(エラーA" + errorString + ")";
        }
            
        return displayText;
    }

    public override string ToString()
    {
        return "ApiWwwError: " + (error ?? "null");
    }
}

public sealed class AssetBundleObjectsError : BaseWwwError
{
    /// <summary>
    /// Takes the bundle path as the URL; unlike ApiWwwError it writes only to GameData.DebugLog and
    /// not to the Unity console.
    /// </summary>
    public AssetBundleObjectsError(AssetBundleObjects assetBundleObjects)
    {
        if (assetBundleObjects != null)
        {
            url = assetBundleObjects.m_Path;
            error = assetBundleObjects.m_Error;
            GameData.DebugLog = string.Format("AssetBundleObjectsError:{0} - {1}", url, error);
        }
        else
        {
            GameData.DebugLog = string.Format("AssetBundleObjectsError:null");
        }
    }
    
    /// <summary>
    /// Same code as ApiWwwError but without the A, so an unmatched message shows "(エラー0)".
    /// </summary>
    public override string getDisplayText()
    {
        string displayText = string.Empty;

        string errorString = getErrorString();
        if (errorString != null && 0 < errorString.Length)
        {
            displayText += "(エラー" + errorString + ")";
        }
            
        return displayText;
    }

    public override string ToString()
    {
        return "AssetBundleObjectsError : " + (error ?? "null");
    }
}

/// <summary>
/// 処理エラー
/// </summary>
public sealed class ApiProcessError : BaseError
{
    public ApiProcessError(string methodName_, Exception exception_)
    {
        methodName = methodName_;
        exception = exception_;
        GameData.DebugLog = string.Format("ApiProcessError:{0} - {1}", methodName, exception);
        
        Debug.Log( ToString() );
    }

    public string methodName { get; set; }
    public Exception exception { get; set; }
    
    /// <summary>
    /// Always shows the fixed P0 code; the method name and exception appear only in the logs.
    /// </summary>
    public override string getDisplayText()
    {
        string displayText = "(エラーP0)";

        return displayText;
    }
    
    public override string ToString()
    {
        return "ApiProcessError: " + (methodName ?? "null") +
            ":" + (exception == null ? "null" : exception.Message);
    }
}

/// <summary>
/// パースエラー
/// </summary>
public sealed class ApiJsonParseError : BaseError
{
    public ApiJsonParseError(string methodName_, Exception exception_)
    {
        methodName = methodName_;
        exception = exception_;
        GameData.DebugLog = string.Format("ApiJsonParseError:{0} - {1}", methodName, exception);
        
        Debug.Log( ToString() );
    }

    public string methodName { get; set; }
    public Exception exception { get; set; }
    
    /// <summary>
    /// Fixed J0 code for parse failures, whatever the exception.
    /// </summary>
    public override string getDisplayText()
    {
        string displayText = "(エラーJ0)";

        return displayText;
    }
    
    public override string ToString()
    {
        return "ApiJsonParseError: " + (methodName ?? "null") +
            ":" + (exception == null ? "null" : exception.Message);
    }
}

/// <summary>
/// Handleエラー
/// </summary>
public sealed class ApiHandleError : BaseError
{
    public ApiHandleError(string methodName_)
    {
        methodName = methodName_;

        GameData.DebugLog = string.Format("ApiHandleError:{0}", methodName);
        
        Debug.Log( ToString() );
    }

    public string methodName { get; set; }
    
    /// <summary>
    /// Fixed H0 code; this error carries only the failing method's name.
    /// </summary>
    public override string getDisplayText()
    {
        string displayText = "(エラーH0)";

        return displayText;
    }
    
    public override string ToString()
    {
        return "ApiHandleError: " + (methodName ?? "null");
    }
}
