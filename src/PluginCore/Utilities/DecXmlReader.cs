using System.IO;
using System.Xml;

namespace PluginCore.Utilities
{
	/// <summary>
	/// DecXmlReader 用EncXmlWriter产生的文件的解码
	/// </summary>
	public class DecXmlReader : XmlTextReader
	{
		/// <summary>
		/// 简易用法，无解码
		/// </summary>
		/// <param name="fileName"></param>
		public DecXmlReader(string fileName): base(fileName)
		{	}
		
		/// <summary>
		/// 可设定解码用法
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="decrypt"></param>
		public DecXmlReader(string fileName, bool decrypt)
			: base(new Decoding_MemoryStream(fileName, decrypt))
		{	}
	}//class_end

	/// <summary>
	/// Decoding_MemoryStream
	/// <para>
	/// 將檔案讀入MemoryStream，使用MemoryStream的GetBuffer()取回資料後解碼
	/// </para>
	/// </summary>
	public class Decoding_MemoryStream : MemoryStream
	{
		/// <summary>
		/// The whole file is loaded into memory. SetLength grows the internal buffer so GetBuffer
		/// can be filled in place, and Position stays 0 for the reader.
		/// </summary>
		public Decoding_MemoryStream(string fileName, bool useDecrypt)
		{
			FileStream fs = File.OpenRead(fileName);
			SetLength(fs.Length);
			
			byte[] buffer = GetBuffer();
			fs.Read(buffer, 0, (int)fs.Length);
			
			//- Flush之後Close，才能結束FileStream的工作
			fs.Flush(); fs.Close();
			
			//- 有存取files, 才會有Decode; 没有写入files, 则都会是空白或0
			if (useDecrypt && Length > 0) {
				//- Decode dynamic
				int capacity = (int)Length;
				
				//- 8. 反向反转Bit位移
				CodecMethods.InverseHalfByte(buffer, capacity);
				
				//- 7. 反向左右两区互换（还原）
				CodecMethods.ReverseOrder(buffer, 0, capacity / 2);
				// The steps undo EncXmlWriter's in reverse order. The second half takes the extra
				// byte on odd lengths, e.g. 7 bytes split 3 and 4, the same split the writer uses.
				CodecMethods.ReverseOrder(buffer, capacity / 2, capacity - capacity / 2);
				
				//- 6. 反向对数据做Random
				CodecMethods.DeRandomByteArray(buffer, capacity);
			}
		}
	}//class_end
}
