using System;

namespace PluginCore.Utilities
{
    /// <summary>
    /// FileDate 檔案與日期資訊
    /// </summary>
    public class FileDate
    {
    	/// <summary>
    	/// 檔案路徑
    	/// </summary>
        public string Path;
        
        /// <summary>
        /// 最近檔案修改日
        /// </summary>
        public System.DateTime Time;
        
        public FileDate(string file)
        {
          Path = file;

          // For a path that does not exist, GetLastWriteTime returns a fixed sentinel time instead
          // of throwing.
          Time = System.IO.File.GetLastWriteTime(file);
        }
    }
}
