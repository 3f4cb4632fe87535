/*
 * Writes messages to the Windows event log under a source and log name read once from appSettings.
 * Touching the class runs its static constructor, which in turn initializes ConfigManager, so the
 * settings load and the web.config edit happen before the first log entry. Every Write method
 * formats its text and passes it to WriteMessage with an entry type.
 */
using System;
using pos.ServerConfig;
using System.Diagnostics;

namespace pos.ServerConfig
{
    public class LogManager
    {
        /// <summary>
        /// Captured once at type initialization; later changes to the settings do not affect them.
        /// </summary>
        private static string m_source, m_logname;
        #region 构造和初始化
        public LogManager()
        {
        }
        static LogManager()
        {
            m_source = ConfigManager.logSource;
            m_logname = ConfigManager.logName;
        }
        
        #endregion

        public static void WriteMessage(string message, EventLogEntryType type)
        {
            // The source is registered under m_logname on first use. Creating a source typically
            // requires administrative rights, and a failure throws to the caller.
            if (!EventLog.SourceExists(m_source))
                EventLog.CreateEventSource(m_source, m_logname);
            EventLog log = new EventLog();
            log.Source = m_source;
            log.Log = m_logname;
            log.WriteEntry(message, type);
        }
        


        /// <summary>
        /// 写错误信息
        /// </summary>
        public static void WriteError(string Message)
        {
            WriteMessage(Message, EventLogEntryType.Error);
        }


        #region  写错误信息
        /// <summary>
        /// 写错误信息        
        /// </summary>
        public static void WriteError(Exception e)
        {
            // Message, source and stack trace are joined with line breaks; inner exceptions are
            // not included.
            WriteMessage(e.Message + "\n" + e.Source + "\n\t" + e.StackTrace, EventLogEntryType.Error);
        }

        /// <summary>
        /// 写SQL Server数据错误
        /// </summary>
        /// <param name="e"></param>
        public static void WriteSQLError(System.Data.SqlClient.SqlException e)
        {
            string str = e.Message +
             "\n返回的错误的严重级别：" + e.Class.ToString() +
             "\n错误类型(与 master.dbo.sysmessages 表中的项对应)：" + e.Number +
             "\n数据库服务器：" + e.Server +
             "\n存储过程或语句：" + e.Procedure +
             "\nSQL出错行号：" + e.LineNumber +
             "\n出错来源程序：" + e.Source +
             "\n堆栈跟踪：\n" + e.StackTrace + "\n\n其他信息：";
            // Appends the text of each SqlError in the collection, with no separator between them.
            for (int i = 0; i < e.Errors.Count; i++)
                str += e.Errors[i].ToString();

            WriteMessage(str, EventLogEntryType.Error);
        }
        /// <summary>
        /// 写Oracle数据库错误
        /// </summary>
        /// <param name="e"></param>
        public static void WriteORCError(System.Data.OracleClient.OracleException e)
        {
            // Oracle errors are logged with only message, source and stack trace.
            string str = e.Message +
                          "\n出错来源程序：" + e.Source +
                          "\n堆栈跟踪：\n" + e.StackTrace + "\n\n其他信息：";
            WriteMessage(str, EventLogEntryType.Error);
        }
        #endregion
        /// <summary>
        /// 正常信息
        /// </summary>
        public static void WriteInfo(string Message)
        {
            WriteMessage(Message, EventLogEntryType.Information);
        }
        /// <summary>
        /// 警告消息
        /// </summary>
        /// <param name="message"></param>
        public static void WriteWarning(string message)
        {
            WriteMessage(message, EventLogEntryType.Warning);
        }
    }
}
