/*
 * Collects morphology engines from plug-in assemblies and pairs each engine with its language. The
 * constructor scans a folder for *.dll files and instantiates every exported concrete
 * MorphoEngineCreator type. It pairs the engines a creator builds with the options it enumerates,
 * and callers read the resulting flat list through Count and the indexer. Instance builds one
 * loader over IOSync.MorphologyPluginsPath on first access and keeps it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Ralrilor.Digest;

namespace Ralrilor.MorphologyLoader
{
	/// <summary>
	/// A morphology engine with the language it serves.
	/// </summary>
	public class MorphoEngineInfo
	{
		public readonly CultureInfo Language;
		public readonly AbstractMorphoEngine Engine;

		public MorphoEngineInfo(CultureInfo language, AbstractMorphoEngine engine)
		{
			Language = language;
			Engine = engine;
		}
	}

	/// <summary>
	/// The morphology engines of the plug-ins in IOSync.MorphologyPluginsPath: every MorphoEngineCreator
	/// of every assembly there gives its engines, one per language it enumerates.
	/// </summary>
	public class MorphoLoader
	{
		private static MorphoLoader _instance;
		private readonly List<MorphoEngineInfo> _engines = new List<MorphoEngineInfo>();

		public static MorphoLoader Instance
		{
			get
			{
				if (_instance == null)
					_instance = new MorphoLoader(IOSync.MorphologyPluginsPath);
				return _instance;
			}
		}

		public MorphoLoader(string pluginsPath)
		{
			// A missing folder leaves the list empty, so Count is 0 instead of an exception being
			// raised.
			if (!Directory.Exists(pluginsPath))
				return;
			foreach (string file in Directory.GetFiles(pluginsPath, "*.dll"))
			{
				foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes())
				{
					// IsAbstract is also true for interfaces, so only concrete creator classes
					// reach Activator.CreateInstance, which needs a public parameterless
					// constructor.
					if (type.IsAbstract || !typeof(MorphoEngineCreator).IsAssignableFrom(type))
						continue;
					MorphoEngineCreator creator = (MorphoEngineCreator)Activator.CreateInstance(type);
					// The two sequences are read in lockstep: the n-th options from EnumEngines is
					// paired with the n-th engine from CreateAllEngines, so a creator must yield
					// both in the same order.
					IEnumerator<AbstractMorphoEngine> engines = creator.CreateAllEngines().GetEnumerator();
					foreach (MorphoEngineOptions options in creator.EnumEngines())
					{
						engines.MoveNext();
						_engines.Add(new MorphoEngineInfo(options.CultureInfo, engines.Current));
					}
				}
			}
		}

		public int Count
		{
			get { return _engines.Count; }
		}

		public MorphoEngineInfo this[int index]
		{
			get { return _engines[index]; }
		}
	}
}
