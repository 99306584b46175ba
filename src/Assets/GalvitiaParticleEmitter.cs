/*
 * Holds an emitter's material and sorting order; SetLayer changes only this GameObject's own
 * layer, not its children's.
 */
using UnityEngine;

namespace Galvitia
{
	/// <summary>
	/// パーティクルエミッタ (描画はエンジン側。ここでは使用マテリアルと描画順を持つ)
	/// </summary>
	public class GalvitiaParticleEmitter : MonoBehaviour
	{
		public Material m_Material;

		private int m_SortingOrder;

		public void SetLayer( int layer )
		{
			gameObject.layer = layer;
		}

		public void SetSortingOrder( int sortingOrder )
		{
			m_SortingOrder = sortingOrder;
		}

		//放出中の粒子を消す (粒子のシミュレーションはしないので、消すものはない)
		public void Kill()
		{
		}
	}
}
