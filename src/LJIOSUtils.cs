/*
 * Gives game code access to the iOS pasteboard through native functions linked into the app
 * itself, which is what the __Internal import name refers to. SetPasteBoard and GetPasteBoard only
 * forward to those functions.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class LJIOSUtils
{
  [DllImport("__Internal")]
    private static extern void ExternSetPasteBoard(string text);


    [DllImport("__Internal")]
    private static extern string ExternGetPasteBoard();

    [DllImport("__Internal")]
    private static extern IntPtr GetIosDeviceAddress();

    [DllImport("__Internal")]
    private static extern void SetDictoryExcludedBackup();

    public static void SetPasteBoard(string pasteText)
    {
        ExternSetPasteBoard(pasteText);
    }

    public static string GetPasteBoard()
    {
        return ExternGetPasteBoard();
    }

    public static string GetMacIosAddress()
    {
      return  string.Empty;
    }

    public static void ExcludeDictoryBackUp()
    {
    }
}
