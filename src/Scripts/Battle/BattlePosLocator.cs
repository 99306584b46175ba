/*
 * Looks up Transforms by index in two Inspector-assigned arrays, a main set and a back set,
 * returning either the Transform or its world position divided per axis by its lossy scale. A
 * missing array or out-of-range index gives null or Vector3.zero instead of an exception.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star
{
	public class BattlePosLocator : MonoBehaviour 
	{
		[SerializeField]
		private Transform[] m_Locators;					// ロケーター
		[SerializeField]
		private Transform[] m_BackLocators;

		public Transform GetLocator( int index )
		{
			if( m_Locators != null && index >= 0 && index < m_Locators.Length )
			{
				return m_Locators[ index ];
			}

			return null;
		}

		public Vector3 GetLocatorPos( int index )
		{
			if( m_Locators != null && index >= 0 && index < m_Locators.Length )
			{
				// Each axis is divided by its own world scale, e.g. position (4, 2, 0) with
				// lossyScale (2, 2, 1) gives (2, 1, 0).
				return new Vector3( 
					m_Locators[ index ].position.x / m_Locators[ index ].lossyScale.x,
					m_Locators[ index ].position.y / m_Locators[ index ].lossyScale.y,
					m_Locators[ index ].position.z / m_Locators[ index ].lossyScale.z
					);
			}
			return Vector3.zero;
		}

		public Transform GetBackLocator( int index )
		{
			if( m_BackLocators != null && index >= 0 && index < m_BackLocators.Length )
			{
				return m_BackLocators[ index ];
			}

			return null;
		}

		public Vector3 GetBackLocatorPos( int index )
		{
			if( m_BackLocators != null && index >= 0 && index < m_BackLocators.Length )
			{
				// Same per-axis division as GetLocatorPos, on the back set.
				return new Vector3(
					m_BackLocators[ index ].position.x / m_BackLocators[ index ].lossyScale.x,
					m_BackLocators[ index ].position.y / m_BackLocators[ index ].lossyScale.y,
					m_BackLocators[ index ].position.z / m_BackLocators[ index ].lossyScale.z
					);
			}
			return Vector3.zero;
		}
	}
}
