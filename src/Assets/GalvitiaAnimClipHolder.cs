using UnityEngine;

/// <summary>
/// アニメーションクリップのプレハブが持つクリップ情報
/// (クリップ名はプレハブ名の@以降、長さは秒)
/// </summary>
public class GalvitiaAnimClipHolder : MonoBehaviour
{
	public string	m_ClipName;
	public float	m_AnimationTime;
}
