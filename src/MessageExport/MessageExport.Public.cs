/*
 * Exposes a process-wide Context that forwards settings, profiles, profile locking and the Outlook
 * application to MessageExport.GUI.Context. It also holds a Logger, which configures log4net from
 * an embedded configuration and writes MessageCenter session log events to it. The singleton is
 * built in a static initializer, so its Logger is created, and log4net configured, when Context is
 * first touched.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using MessageExport.GUI;
using MessageCenter;


namespace MessageExport
{
	/// <summary>
	/// Provides MessageExport apppication context
	/// </summary>
	public class Context
	{
		//============ Singleton
		static Context self_ = new Context();
		public static Context Instance{
			get { return self_;}
		}
		
		//============ public methods
		public static bool ShowExportTree
		{
			// The static settings store nothing here; each get and set goes straight to the GUI
			// context.
			get { return MessageExport.GUI.Context.ShowExportTree; }
			set { MessageExport.GUI.Context.ShowExportTree = value; }
		}

		public static string ExportTreeFolder
		{
			get{ return MessageExport.GUI.Context.ExportTreeFolder; }
			set{ MessageExport.GUI.Context.ExportTreeFolder = value; }
		}

		public static bool ShowCommandBar
		{
			get{ return MessageExport.GUI.Context.ShowCommandBar; }
			set{ MessageExport.GUI.Context.ShowCommandBar = value; }
		}

		// <summary>
		// Provide access for the GUI profile list
		// </summary>
		public MessageExport.GUI.Profiles Profiles
		{
			// Forwards to the GUI context's singleton, so both contexts see the same profile list.
			get{ return MessageExport.GUI.Context.Instance.Profiles; }
		}
		
		// <summary>
		// Provide access for the ProfileGUILocker object which will be used to lock and unlock the profiles in GUI mode
		// </summary>
		public MessageCenter.ProfileLocking ProfileLocking
		{
			get{ return MessageExport.GUI.Context.Instance.ProfileLocking; }
		}

		public Microsoft.Office.Interop.Outlook.Application OutlookApp
		{
			get{ return MessageExport.GUI.Context.Instance.OutlookApp; }
			set{ MessageExport.GUI.Context.Instance.OutlookApp = value; }
		}
		
		/// <summary>
		/// Each Context builds its own Logger, whose constructor configures log4net and subscribes
		/// to the session's log events.
		/// </summary>
		Logger logger_ = new Logger();
	}

	public class Logger
	{
		private log4net.ILog _log;
		/// <summary>
		/// Static because log4net configuration is process-wide and shared by every Logger.
		/// </summary>
		private static bool m_AlreadyConfigured;
		private static string m_LastLogFile;

		public Logger()
		{
			InitLog4Net();
			HookEventMessageCenter();
		}
		
		/// <summary>
		/// Detaches the handlers that the constructor added to the session.
		/// </summary>
		~Logger()
		{
			UnHookEventMessageCenter();
		}

		private void InitLog4Net()
		{
			// Resetting the flag first makes StartNewLog skip CloseCurrentLog during construction,
			// so m_LastLogFile keeps its previous value.
			m_AlreadyConfigured = false;
			StartNewLog();
			_log = log4net.LogManager.GetLogger("Logger");
		}

		public static void StartNewLog()
		{
			// when several logger objects exist in memory we make sure
			// to release log4net resources before configuring log4net again
			if (m_AlreadyConfigured)
			{
				CloseCurrentLog();
			}

			// configure it with resource data
			string resourceData = Properties.Resources.log4net_config;

			System.Xml.XmlDocument xml = new System.Xml.XmlDocument();

			// The ${LOGDIR} placeholder in the embedded config is replaced with the logs folder
			// before parsing.
			resourceData = resourceData.Replace("${LOGDIR}", MessageCenter.Utils.Folders.GetLogsFolder());

			xml.LoadXml(resourceData);
			log4net.Config.XmlConfigurator.Configure(xml.DocumentElement);
			m_AlreadyConfigured = true;
		}

		public static string GetLastLogFilePath()
		{
			// Null until CloseCurrentLog has run at least once.
			return m_LastLogFile;
		}

		public static string GetCurrentLogFilePath()
		{
			// Stays an empty string when no file appender is found on the root logger.
			string currentLogFilePath = String.Empty;
			log4net.Appender.FileAppender appender = getRootAppender();
			if (appender != null)
			{
				currentLogFilePath = appender.File;
			}
			return currentLogFilePath;
		}

		public static void CloseCurrentLog()
		{
			try
			{
				// The path is captured before closing, so GetLastLogFilePath reports the file just
				// finished.
				m_LastLogFile = GetCurrentLogFilePath();
				log4net.Appender.FileAppender appender = getRootAppender();
				if (appender != null)
				{
					appender.Close();
				}
			}
			catch (System.Exception) { }
		}

		private static log4net.Appender.FileAppender getRootAppender()
		{
			log4net.Appender.FileAppender fileAppender = null;
			log4net.Repository.ILoggerRepository repository = log4net.LogManager.GetRepository();
			if (repository != null)
			{
				log4net.Repository.Hierarchy.Hierarchy hierarchy = repository as log4net.Repository.Hierarchy.Hierarchy;
				if (hierarchy != null)
				{
					// Only the root logger's first appender is inspected; the result is null if
					// that appender is not a FileAppender.
					fileAppender = hierarchy.Root.Appenders[0] as log4net.Appender.FileAppender;
				}
			}
			return fileAppender;
		}

		private void HookEventMessageCenter()
		{
			MessageCenter.Session.Instance.LogError   += new MessageCenter.LogEventHandler(LogError);
			MessageCenter.Session.Instance.LogInfo    += new MessageCenter.LogEventHandler(LogInfo);	
			MessageCenter.Session.Instance.LogWarning += new MessageCenter.LogEventHandler(LogWarning);
		}

		private void UnHookEventMessageCenter()
		{
			// A new delegate over the same instance method compares equal, so -= removes the
			// handler that HookEventMessageCenter added.
			MessageCenter.Session.Instance.LogError   -= new MessageCenter.LogEventHandler(LogError);
			MessageCenter.Session.Instance.LogInfo    -= new MessageCenter.LogEventHandler(LogInfo);		
			MessageCenter.Session.Instance.LogWarning -= new MessageCenter.LogEventHandler(LogWarning);
		}

		private void LogWarning(object sender, MessageCenter.LogEventArgs args)
		{
			_log.Warn(args.Message);
		}
		
		private void LogInfo(object sender, MessageCenter.LogEventArgs args)
		{
			_log.Info(args.Message);
		}

		private void LogError(object sender, MessageCenter.LogEventArgs args)
		{
			_log.Error(args.Message);
		}
	}
}
