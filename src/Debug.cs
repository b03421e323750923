/*
 * Shadows UnityEngine.Debug for code in the global namespace, so logging and line-drawing calls
 * that resolve to this class do nothing.
 */
using UnityEngine;

/// <summary>
/// デバッグ出力をすべて無効化するためにUnityのDebugを置き換えるクラス
/// </summary>
public static class Debug {
    /// <summary>
    /// This is only a public flag; none of the methods here read it.
    /// </summary>
    public static bool isDebugBuild;

    // デバッグログ
    public static void Log(object message) {
    }
    public static void Log(object message, UnityEngine.Object context) {
    }

    // デバッグ警告ログ
    public static void LogWarning(object message) {
    }
    public static void LogWarning(object message, UnityEngine.Object context) {
    }

    // デバッグエラーログ
    public static void LogError(object message) {
    }
    public static void LogError(object message, UnityEngine.Object context) {
    }

    // 例外ログ
    public static void LogException(System.Exception e) {
    }
    public static void LogException(System.Exception e, UnityEngine.Object context) {
    }

    // 点から点へ線をシーン上に引くための処理
    public static void DrawLine(Vector3 p1, Vector3 p2, Color color) {
    }

    // 始点とベクトルから線をシーン上に引くための処理
    public static void DrawRay(Vector3 vector, Vector3 direction, Color color) {
        
    }

} // end class Debug
