using System;
using UnityEngine;

/// <summary>
/// ムービーベースクラス.
/// </summary>
public class MovieBase<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
  /// <summary>
  /// 接続毎秒数.
  /// </summary>
  protected const float WaitTimeForConnect = 5.0f;

  /// <summary>
  /// ムービー再生の準備ができているか.
  /// </summary>
  public bool IsMovieReady;

  /// <summary>
  /// 再生終了通知.
  /// </summary>
  public Action OnFinished = delegate()
  {
  };

  /// <summary>
  /// エラー通知.
  /// </summary>
  public Action OnFailed = delegate()
  {
  };
}
