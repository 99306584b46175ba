/*
 * Walks a sheet-based binary file. ReadBinFile skips three header ints, reads a sheet count and a
 * table of sheet offsets, and calls SheetHeaderData for each sheet. SheetHeaderData reads the
 * sheet's name and its data offset, then passes them to the overridable SheetDataTag, which is
 * empty in this base class.
 */
using UnityEngine;
using System.IO;

namespace Star
{
	//======================================================================
	// バイナリフォーマット
	//======================================================================
	public class IXlsBinForm
	{
		//----------------------------------------------------
		// <T>ファイル操作</T>
		//----------------------------------------------------
		public void ReadBinFile( BinaryReader pfiles )
		{
			int i,j;
			//----------------------------------------------------
			// 01. ファイルヘッダー
			//----------------------------------------------------
			pfiles.GetInt();
			pfiles.GetInt();
			pfiles.GetInt();
			
			// j is the sheet count, and it also sets the length of the offset table read next.
			j = pfiles.GetInt();
			//----------------------------------------------------
			// 02.テーブルポイント
			//----------------------------------------------------
			int[] lp;
			// Table offsets count from the position just after the count, so p is taken before the
			// table is read; e.g. offset 40 with p = 16 targets position 56.
			int p = pfiles.m_FilePoint;
			lp = pfiles.GetIntTable(j);
			for(i = 0;i < j;i++){
				// Each push is matched by a pop, so the reader returns to the table after each
				// sheet.
				pfiles.PushPoint( lp[i] + p );
				SheetHeaderData( pfiles );
				pfiles.PopPoint();
			}
		}
		
		
		//----------------------------------------------------
		// <T>シートヘッダーデータの解析</T>
		// シート情報を読み込み、該当する処理に受け渡す
		//----------------------------------------------------
		public virtual void SheetHeaderData( BinaryReader pfiles )
		{
			int start_point,i,j;
			
			//----------------------------------------------------
			// 01.共通ヘッダーの取得
			//----------------------------------------------------
			start_point = pfiles.m_FilePoint;
			
			// i (table count), j (data offset) and c (name offset) are all relative to
			// start_point.
			pfiles.GetInt();
			i = pfiles.GetInt();
			j = pfiles.GetInt();
			int c = pfiles.GetInt();//シート名情報の位置
			
			//----------------------------------------------------
			// 02.シート名を取り出す
			//----------------------------------------------------
			pfiles.PushPoint(start_point + c);
			
			// lp is another offset, counted from the name block, that points to the string.
			int lp = pfiles.GetInt();
			
			pfiles.PushPoint(start_point + c + lp);
			string pname;
			pname = pfiles.GetCPString();
			pfiles.PopPoint();
			
			// This closes the name-block push before seeking to the sheet data at start_point + j.
			pfiles.PopPoint();
			pfiles.PushPoint(j + start_point );
			//----------------------------------------------------
			// Sheet名毎に処理を分ける
			//----------------------------------------------------
			SheetDataTag( pname, i, pfiles );
			pfiles.PopPoint( );
			
		}
		
		//----------------------------------------------------
		// <T>シート処理</T>
		//----------------------------------------------------
		public virtual void SheetDataTag(
			string	psheetname,
			int		ftablenums,
			BinaryReader pfiles
			)
		{
		}
	}
}
