/*
 * Component whose Start and Notify_AppAnimEvent bodies are empty.
 */
using UnityEngine;

public class AppAnimEventNotifier : MonoBehaviour
{
	void Start()
	{
	}
	
	//mecanimのステートがメタセコイアの時間軸換算で指定したフレームになると呼び出されます。
	public void Notify_AppAnimEvent( int id )
	{
	}
}
