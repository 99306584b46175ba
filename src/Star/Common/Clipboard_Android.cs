/*
 * Copies text to the Android system clipboard through Unity's Java bridge; reading it back is not
 * done and always yields an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star
{
    public static class Clipboard_Android
    {
        public static void SetClipboard(string value)
        {
            // The current activity is used both to reach the UI thread and to get the clipboard
            // service.
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

            // Must run from UI thread
            // 文字列の設定はスレッド外からのAPIアクセスが禁止された
            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getSystemService", "clipboard");
                AndroidJavaClass clipData = new AndroidJavaClass("android.content.ClipData");
                // Builds a plain-text clip labelled "clip text"; because the work is queued, the
                // clipboard may be set only after SetClipboard returns.
                AndroidJavaObject clip = clipData.CallStatic<AndroidJavaObject>("newPlainText", "clip text", value);
                context.Call("setPrimaryClip", clip);
            }));
        }

        public static string GetClipboard()
        {
            // 文字列の取得はスレッド外からのAPIアクセスが禁止された
            // ClipboardはUIスレッドからのアクセスしか許可されていないので、処理を省く
            return string.Empty;
        }
    }
}
