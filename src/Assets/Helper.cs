using UnityEngine;

/// <summary>
/// 開発用の補助関数
/// </summary>
public static class Helper
{
    /// <summary>
    /// 条件を満たさない場合にエラーを出して停止する
    /// </summary>
    public static void Break( bool condition, string message )
    {
        if( !condition ){
            Debug.LogError( message );
            Debug.Break();
        }
    }

    /// <summary>
    /// オブジェクトを配下ごと破棄する (nullは無視)
    /// </summary>
    public static void DestroyAll( GameObject go )
    {
        if( go != null ){
            Object.Destroy( go );
        }
    }
}
