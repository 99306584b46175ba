/*
 * Keeps a list of callbacks taking a MabHandler.MabAnimEvent; AddNotify appends each one,
 * duplicates and null included.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アニメーションイベントの通知先を持つ
/// </summary>
public class GalvitiaAnimEventNotifier : MonoBehaviour
{
	private List<Action<MabHandler.MabAnimEvent>> m_NotifyList = new List<Action<MabHandler.MabAnimEvent>>();

	public void AddNotify( Action<MabHandler.MabAnimEvent> callback )
	{
		m_NotifyList.Add( callback );
	}
}
