/*
 * Component whose Start and CallBack have empty bodies, so any call routed to this class has no
 * effect.
 */
using UnityEngine;

public class Template_AnimEventNotifier : MonoBehaviour
{
	void Start()
	{
	}
	
	/// ------------------------------------------------------------------
	/// <summary>
	/// このメソッドを参考にして「Template_AnimEventNotifier.cs」をコピーして、
	/// シナリオごとに専用の切り替え命令を追加してください。
	/// </summary>
	/// <param name="int0"></param>
	/// <param name="int2"></param>
	/// ------------------------------------------------------------------
	public void CallBack( int int0, int int2 )
	{
	}
}
