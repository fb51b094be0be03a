/*
 * Static logging helpers that prefix each message with a bracketed category; i always writes a
 * warning, while e writes an error only for categories enabled in PlayerPrefs.
 */
using System.Diagnostics;
using UnityEngine;

public class Log
{
    public enum Category
    {
        Default,
        JSON,
        JSONCommand,
        JSONObject,
        Http,
        HttpResponse,
        Loading,
        Dialog
    }


    public static void i(Category category, object message)
    {
        UnityEngine.Debug.LogWarning("[" + ((Category)category).ToString() + "] " + message);
    }

    public static void i(object category, object message)
    {
        UnityEngine.Debug.LogWarning("[" + category + "] " + message);
    }

    public static void i(System.Object message)
    {
        i(Category.Default, message);
    }

    public static void e(Category category, System.Object message)
    {
        // The key is "LOG" plus the category name, e.g. LOGHttp; an unset key defaults to 1, so
        // errors show unless the key holds another value.
        if (PlayerPrefs.GetInt("LOG" + category.ToString(), 1) == 1)
            UnityEngine.Debug.LogError("[" + ((Category)category).ToString() + "] " + message);
    }

    public static void e(System.Object message)
    {
        e(Category.Default, message);
    }
}
