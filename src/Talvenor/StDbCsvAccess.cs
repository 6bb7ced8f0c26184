//=================================================================
//                             include
//=================================================================
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Talvenor
{
	/// <summary>
	/// Base class for CSV tables: load splits the text into a flat field list and counts the rows.
	/// Subclasses implement init to fill m_dataArray, which getInfo, getData and checkLoad read.
	/// </summary>
	abstract public class StDbCsvAccess<Type>
	{
		//=================================================================
		//	private variable
		//=================================================================
		protected	byte[]				m_byteArray;
		protected	int					m_fileSize;

		protected	Type[]				m_dataArray = null;

		protected	List<string>		m_data = null;

		protected	int					m_offset;

		protected	int					m_structSize;

		protected int					m_dataCount;
		protected int					m_itemCount;

		//=================================================================
		//	load function
		//=================================================================
		//-------------------------------
		// load処理
		//-------------------------------
		public bool load( byte[] byteArray, bool firstSkip=true )
		{
			string itemString	= Encoding.UTF8.GetString( byteArray ); // byteをstringに。

			//----------------------------
			// 行、列に分ける
			//----------------------------
			itemString	= itemString.Replace( "\"", string.Empty );	// "削除
			// Turns CRLF into a single CR so each row ends with exactly one separator.
			itemString	= itemString.Replace( "\r\n", "\r" );	// 改行二回になる\r\nは面倒なので、CRにしちゃう
			// LF becomes CR only when no CR remains, so a file mixing CRLF with lone LF keeps
			// those LFs inside fields.
			if( itemString.IndexOf( '\r' ) < 0 ){
				itemString	= itemString.Replace( "\n", "\r" );	// LFだけの改行のファイルも、CRにしちゃう
			}
			// Row r, column c sits at index r*m_itemCount+c when every row has the same field
			// count. For example, "a,b\r1,2" gives [a,b,1,2]. Quotes were stripped, so a comma
			// inside a quoted field still splits it.
			m_data		= new List<string>( itemString.Split( new char[]{ ',', '\r' } ) ); // 登録
			string[]	recordString	= itemString.Split( new char[]{ '\r' } ); // 行だけに分ける
			string[]	itemArray		= recordString[0].Split( new char[]{ ',' } );//　1行目項目数だけ

			//------------------------------------
			// 行スキップするのかしないのか
			//------------------------------------
			m_dataCount	= recordString.Length;
			// The column count comes from the first row only.
			m_itemCount	= itemArray.Length;
			//---------------
			//　 \r\nの時、タグが入ってしまうので、別にチェックしないとならない。（悲報
			//---------------
			int errorCount	= 0;
			string[]	lineNum	= null;
			for( int i=0; i<m_dataCount; i++ ){
				lineNum	= recordString[i].Split( new char[]{ ',' } );
				// Rows with a different field count are not counted, but their fields stay in
				// m_data. For "a,b\r1,2\r" the final empty row has 1 field, so m_dataCount is 2.
				if( lineNum.Length != m_itemCount ){
					errorCount++;
				}
			}
			m_dataCount -= errorCount;
			//---------------
			//　settingに合わせて、最初の一行を削除
			if( firstSkip == true ){
				// Drops the header's fields from the front; in that example m_data becomes
				// [1,2,""] and m_dataCount becomes 1.
				for( int i=0; i<m_itemCount; i++ ){
					m_data.RemoveAt(0);
				}
				m_dataCount--;
			}

			return true;
		}

		//-------------------------------
		// load処理 Aes
		//-------------------------------
		public bool loadAes( byte[] byteArray, bool firstSkip=true )
		{
			byte[] dec	= StFileManager.AesDecrypt( byteArray );
			// The decrypted bytes go through the same parsing as plain input.
			return load( dec, firstSkip );
		}

		//-------------------------------
		// release処理
		//-------------------------------
		public void release()
		{
			// Only the string list is dropped; m_dataArray remains, so checkLoad and getData keep
			// working.
			m_data = null;
		}


		//-------------------------------
		// csvの初期化
		//-------------------------------
		abstract public void init( byte[] b, bool AesDecFlag=false );
		

		//-------------------------------
		// 指定した数値のデータを構造体にして返す
		//-------------------------------
		public Type getInfo( int num )
		{
			if( m_dataArray == null ){
				return default(Type);
			}
			// num must be within 0 to m_dataArray.Length-1, or the array access throws.
			return m_dataArray[num];
		}

		//-------------------------------
		// 指定した数値のデータを構造体にして返す
		//-------------------------------
		public Type getData( int num )
		{
			if( m_dataArray == null ){
				return default(Type);
			}
			return m_dataArray[num];
		}

		//-------------------------------
		// データの量を返す
		//-------------------------------
		public int getDataCount()
		{
			// This is the row count from parsing, not the length of m_dataArray.
			return m_dataCount;
		}

		//-------------------------------
		// ロードの成功チェック
		//-------------------------------
		public bool checkLoad()
		{
			if( m_dataArray == null ){
				return false;
			}
			return true;
		}


	}
}
