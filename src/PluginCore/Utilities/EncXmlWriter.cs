using System;
using System.Text;
using System.IO;
using System.Xml;

namespace PluginCore.Utilities
{
	/// <summary>
	/// EncXmlWriter可以编码的XmlWriter
	/// <para>
	/// 1. Encryption的意思就是你可以写一個XML
	///    檔案被別人看不懂，但是讀這個檔案的這個class
	///    同樣也要有這個編碼。
	/// 2. 編碼和加密不同，編碼的方式和方法是公開的，在
	///    這個EncXmlWriter完成一份XmlWriter被編碼的檔案
	///    後，要解析這個檔案的另外class也會有解碼的
	///    功能，解碼的演算法和編碼時正好相反。所有編碼
	///    使用的方法，都是可以被公開的。
	/// 3. 先用XmlWriter將資料寫入MemoryStream裡，用ToArray
	///    取得數據（byte[]）編碼後，再用FileStream寫入檔案。
	/// </para>
	/// </summary>
	public class EncXmlWriter : XmlTextWriter
	{
		/// <summary>
		/// 是否用加密
		/// </summary>
		private bool useEncrypt;

		/// <summary>
		/// 使用MemoryStream暂存
		/// </summary>
		private MemoryStream storeBuffer;

		/// <summary>
		/// 暂存后要寫入的文件
		/// </summary>
		private string fileName;

		/// <summary>
		/// Flush()后就設isFlushed的值爲true
		/// </summary>
		private bool isFlushed;

		/// <summary>
		/// 简易用法(可呼叫內部的Flush()和Close)
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="encode"></param>
		public EncXmlWriter(string filename, Encoding encode) : base(filename, encode)
		{	useEncrypt = false;	}

		/// <summary>
		/// 可指定編碼的形式
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="encode"></param>
		/// <param name="encrypt"></param>
		public EncXmlWriter(string filename, Encoding encode, bool encrypt)
			: base(encrypt ? (Stream)new MemoryStream() : new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read), encode)
		{
			// With encrypt, the XML goes to a MemoryStream and reaches fileName only on Flush or
			// Close. Without it, the writer writes straight to the file.
			useEncrypt	= encrypt;
			if (useEncrypt) {
				storeBuffer	= (MemoryStream)BaseStream; //- base.BaseStream
				fileName	= filename;
				isFlushed	= false;
			}
		}

		/// <summary>
		/// Each Flush rewrites the whole file from everything buffered so far, so every flush
		/// leaves a complete encoded file.
		/// </summary>
		public override void Flush()
		{
			base.Flush();
			
			if (useEncrypt) {
				//- Wirte Buffer to File
				encoding_WriteFile();
				//- 標示要結束了
				isFlushed = true;
			}
		}

		public override void Close()
		{
			if (useEncrypt) {
				
				//- isFlushed的判斷是說萬一忘了呼叫Flush()，就
				//- 再呼叫一次封裝進記憶體的編碼。
				if (!isFlushed) {
					// base.Flush pushes the writer's pending text into storeBuffer before it is
					// encoded.
					base.Flush();
					//- Write Buffer to File
					encoding_WriteFile();
					isFlushed = true;
				}
				storeBuffer.Close(); //- Must call
			}
			base.Close();
		}
		
		/// <summary>
		/// 將XmlWirter的編碼封裝暫存在記憶體後塞到檔案
		/// </summary>
		private void encoding_WriteFile()
		{
			// The order must stay random, then half swap, then half-byte inversion, because the
			// reader undoes them last to first. For 9 bytes the halves are 4 and 5.
			int capacity = (int)storeBuffer.Length;
			byte[] fileBuffer = storeBuffer.ToArray();
			
			//- Encoding dynamic
			//- 1. 対数据做Random
			CodecMethods.EnRandomByteArray(fileBuffer, capacity);
			
			//- 2. 左右两区互换
			CodecMethods.ReverseOrder(fileBuffer, 0, capacity / 2);
			CodecMethods.ReverseOrder(fileBuffer, capacity / 2, capacity - capacity / 2);
			
			//- 3 对数据做Bit反转位移
			CodecMethods.InverseHalfByte(fileBuffer, capacity);
			
			//- Write buffer
			FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			fs.Write(fileBuffer, 0, capacity);
			fs.Flush();
			fs.Close();
		}
		
	}//class_end
}
