/*
 * Reads little-endian ints and zero-terminated UTF-8 strings from a byte array, moving the public
 * m_FilePoint past each read. PushPoint and PopPoint let a caller jump to an offset and return,
 * nesting like a stack.
 */
using System.Collections.Generic;
using System.Text;

namespace Star
{
	//======================================================================
	// バイナリ読み込み (IXlsBinForm 用)
	// リトルエンディアンの int と 0 終端の文字列を、現在位置 m_FilePoint から読む
	//======================================================================
	public class BinaryReader
	{
		public int m_FilePoint;
		private byte[] m_Data;
		private Stack<int> m_PointStack = new Stack<int>();

		public BinaryReader( byte[] data )
		{
			m_Data = data;
			m_FilePoint = 0;
		}

		public int GetInt()
		{
			// Example: bytes 01 02 00 00 give 1 + 2*256 = 513.
			int v = m_Data[m_FilePoint] | (m_Data[m_FilePoint + 1] << 8) | (m_Data[m_FilePoint + 2] << 16) | (m_Data[m_FilePoint + 3] << 24);
			m_FilePoint += 4;
			return v;
		}

		public int[] GetIntTable( int num )
		{
			int[] table = new int[num];
			for( int i = 0; i < num; i++ ){
				table[i] = GetInt();
			}
			return table;
		}

		public string GetCPString()
		{
			int end = m_FilePoint;
			while( end < m_Data.Length && m_Data[end] != 0 ){
				end++;
			}
			string str = Encoding.UTF8.GetString( m_Data, m_FilePoint, end - m_FilePoint );
			// Skips the terminating zero; with no zero before the end, the string runs to the end
			// of the data.
			m_FilePoint = end + 1;
			return str;
		}

		//現在位置を退避して指定位置へ
		public void PushPoint( int point )
		{
			m_PointStack.Push( m_FilePoint );
			m_FilePoint = point;
		}

		//退避した位置へ戻す
		public void PopPoint()
		{
			m_FilePoint = m_PointStack.Pop();
		}
	}
}
