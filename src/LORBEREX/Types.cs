namespace LORBEREX
{
    /// <summary>
    /// Broker 於 Subscriber 之 狀態
    /// </summary>
    public enum SrcOpState
    {
        /// <summary>
        /// Values are implicit, from zero in declaration order; inserting or reordering members
        /// changes every number after it.
        /// </summary>
        INIT,
        CONNECT,
        NOP,
        SETUP,
        READ,
        WRITE,
        DISCONNECT,
        ERROR,
        WARNING,
        EXCEPTION,
    }
    /// <summary>
    /// WebBrowser 於 Publisher 之 狀態
    /// </summary>
    public enum ViewState
    {
        INIT,
        OPEN,
        CLOSE,
        PAUSE,
        CONTINUE,
        EXCEPTION,
    }
    /// <summary>
    /// 資料庫 於 Publisher 之 狀態
    /// </summary>
    public enum DatabaseState
    {
        INIT,
        CONNECT,
        NOP,
        SETUP,
        READ,
        WRITE,
        QUERY,
        DISCONNECT,
        ERROR,
        WARNING,
        /// <summary>
        /// NONE comes after WARNING, so it is not zero and is not this type's default value.
        /// </summary>
        NONE,
        EXCEPTION,
    }
    /// <summary>
    /// 資料庫 於 Publisher 之 資料庫類型
    /// </summary>
    public enum DBType
    {
        LOCAL_DATABASE,
        SQL_DATABASE,
        EXCEPTION,
    }
    /// <summary>
    /// 執行狀態
    /// </summary>
    public enum ExecState
    {
        INIT,
        START,
        STOP,
        PAUSE,
        CONTINUE,
        EXCEPTION
    }
    /// <summary>
    /// IO Server 於 Subscriber 之 類型
    /// </summary>
    public enum SrcOpType
    {
        /// <summary>
        /// No Flags attribute here: OPC_MQ is its own value, not OPC combined with MQ_BROKER.
        /// </summary>
        OPC,
        MQ_BROKER,
        SMS,
        OPC_MQ
    }
}
