using UnityEngine;

namespace Galvitia
{
	/// <summary>
	/// パーティクルエミッタ (描画はエンジン側。ここでは使用マテリアルを持つ)
	/// </summary>
	public class GalvitiaParticleEmitter : MonoBehaviour
	{
		public Material m_Material;
	}
}
