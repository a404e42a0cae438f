#region
using System;
using System.IO;
using System.Reflection;
using Ralrilor.Digest.View;

#endregion

namespace Ralrilor.Digest
{
    /// <summary>
    /// Список конечных каталогов.
    /// </summary>
    public static class IOSync
    {
        /// <summary>
        /// Имя каталога, содержащего данные приложений.
        /// </summary>
        public static readonly String RootDirectoryName = "RalriLor Technologies";

		/// <summary>
        /// Быстрый дайджест (Outlook Preview)
        /// </summary>
        public static readonly String OutlookPreviewDataDirName = "DIGEST.preview for Outlook 2007";



		/// <summary>
		/// C:\Documents and Settings\All Users\Application Data\RalriLor Technologies
		/// </summary>
		public static String RootDataDirPath
		{
			get
			{
				String rootDataDirPath = Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
					RootDirectoryName);
				if (!Directory.Exists(rootDataDirPath))
				{
					Directory.CreateDirectory(rootDataDirPath);
				}
				return rootDataDirPath;
			}
		}






		/// <summary>
		/// C:\Documents and Settings\All Users\Application Data\RalriLor Technologies\DIGEST.preview for Outlook 2007
		/// </summary>
		public static String OutlookPreviewDataDirPath
		{
			get { return GetSubDirectory(OutlookPreviewDataDirName); }
		}

        /// <summary>
        /// Digest Desktop (Desktop)
        /// </summary>
        public static readonly String DesktopDataDirName = "Digest Desktop";

		/// <summary>
		/// C:\Documents and Settings\All Users\Application Data\RalriLor Technologies\Digest Desktop
		/// </summary>
		public static String DesktopDataDirPath
		{
			get { return GetSubDirectory(DesktopDataDirName); }
		}
       
        public static readonly String QuickReaderDataDirName = "Digest.quickReader";

        /// <summary>
        /// C:\Documents and Settings\All Users\Application Data\RalriLor Technologies\Digest.quickReader
        /// </summary>
        public static String QuickReaderDataDirPath
        {
            get { return GetSubDirectory(QuickReaderDataDirName); }
        }

        public static String QuickReaderCulturePath
        {
            get { return Path.Combine(QuickReaderDataDirPath, Ralrilor.Digest.View.CultureSettings.FileName); }
        }

		/// <summary>
		///  	Temp
		/// </summary>
		public static readonly String TmpFolderName = "Temp";
		
		/// <summary>
		/// C:\Documents and Settings\All Users\Application Data\RalriLor Technologies\Temp
		/// </summary>
		public static String TmpFolder
		{
			get
			{
				return GetSubDirectory(TmpFolderName);
			}
		}

		static private readonly String _guidTempFolder = Path.Combine(TmpFolder, Guid.NewGuid().ToString());
		/// <summary>
		/// Возвращает путь к каталогу c уникальным идентификатором
		/// </summary>
		public static string GuidTempFolder
		{
			get
			{
				if (!Directory.Exists(_guidTempFolder))
				{
					Directory.CreateDirectory(_guidTempFolder);
				}
				return _guidTempFolder;
			}
		}

        /// <summary>
        /// Возвращает путь к локальному временному каталогу
        /// </summary>
        public static string LocalTmpFolder
        {
            get
            {
                String rootDir = System.IO.Path.GetTempPath();
                
                    String dirPath = Path.Combine(rootDir, "RalriLor");
                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);
                    }
                    
                    return dirPath;
            }
        }

		/// <summary>
		/// C:\Documents and Settings\All Users\Application Data\RalriLor Technologies\DIGEST.concurrent client
		/// </summary>
		public static readonly String ConcurrentClientDataDirName = "DIGEST.concurrent client";

		/// <summary>
		/// C:\Documents and Settings\All Users\Application Data\RalriLor Technologies\DIGEST.concurrent client
		/// </summary>
		public static String ConcurrentClientDataDirPath
		{
			get { return GetSubDirectory(ConcurrentClientDataDirName); }
		}

		static private String _CurrentDataDirectory = null;
		///<summary>
		///Устанавливает или возвращает текущий (для сеанса) рабочий каталог (для хранения настроек)
		///</summary>
		public static String CurrentDataDirectory
		{
			get { return IOSync._CurrentDataDirectory; }
			set { IOSync._CurrentDataDirectory = value; }
		}

		static private String _ExeDirectory = null;
		///<summary>
		///Возвращает каталог исполняемого файла
		///</summary>
		public static String ExeDirectory
		{
			get
			{
				if (_ExeDirectory == null)
				{
					string assemblyPath = "";
					try
					{
						assemblyPath = new Uri(Assembly.GetEntryAssembly().CodeBase).LocalPath;
					}
					catch
					{
						try
						{
							assemblyPath = new Uri(Assembly.GetCallingAssembly().CodeBase).LocalPath;
						}
						catch
						{
							 assemblyPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
						 }
					}
					_ExeDirectory = Path.GetDirectoryName(assemblyPath);
				}
				return _ExeDirectory;
			}
			set
			{
				_ExeDirectory = value;
			}
		}


		public static String MorphologyPluginsPath
		{
			get { return System.IO.Path.Combine(ExeDirectory, "Morph"); }
		}

		public static String ImagesPath
		{
			get
			{
				return System.IO.Path.Combine(ExeDirectory, "Images");
			}
		}

		//Возвращает полный путь данных из подкаталогов, 
		//входамих в состав inDirectory каталога 
		//(или создает, если их нет)
		static private String GetSubDirectory(String inDirectory)
		{
			String subDataDirPath = Path.Combine(RootDataDirPath, inDirectory);
			if (!Directory.Exists(subDataDirPath))
			{
				Directory.CreateDirectory(subDataDirPath);
			}
			return subDataDirPath;
		}

		/// <summary>
		/// Возвращает профиль (определен каталогом "profiles"), используемый для GUI-ных parameters
		/// </summary>
		/// <returns></returns>
		public static string GetTemplatesPath(string rootDir)
		{
			String dirPath = Path.Combine(rootDir, "profiles");
			if (!Directory.Exists(dirPath))
			{
				Directory.CreateDirectory(dirPath);
			}
			return dirPath;
		}
    }
}
