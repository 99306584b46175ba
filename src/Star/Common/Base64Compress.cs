/*
 * Turns a string into UTF-8 bytes, zlib-compresses them at level 6 and Base64-encodes the result,
 * and undoes those steps in reverse order. Either direction returns null when the zlib helper
 * returns null.
 */
using System;
using System.Text;

namespace Star
{
	public static class Base64Compress
	{
		public static string Base64CompressFromString(string str)
		{
			byte[] strByte = Encoding.UTF8.GetBytes(str);
			if( strByte == null ) {
				return null;
			}

			//zlib圧縮
			byte[] compressByte = ZlibUtil.compress(strByte, 6);
			if(compressByte == null) {
				return null;
			}

			//Base64変換
			string base64Str = Convert.ToBase64String(compressByte);
			
			return base64Str;
		}
 
		public static string StringFromBase64Compress( string str )
		{
			//Base64変換
			byte[] strByte = Convert.FromBase64String(str);
			if(strByte == null) {
				return null;
			}

			//zlib展開
			byte[] decompressByte = ZlibUtil.uncompress( strByte );
			if(decompressByte == null) {
				return null;
			}
			
			string decompressStr = Encoding.UTF8.GetString(decompressByte);
			
			return decompressStr;
		}
	}
}
