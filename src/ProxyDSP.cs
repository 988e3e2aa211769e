/*
 * Loads a game's logic data and plug-in code. Static data comes from .dat files in a folder: each
 * file that exists is read as text and passed to the Deserialize method of its type, then every
 * listed type gets InitValues, and EventDSP.StartApp runs last. Plug-in code is loaded from
 * assembly bytes with reflection. From Scripts.dll, the first type with an InitScripts method is
 * instantiated and called. From a mod folder, the first .mod file yields an IMod instance.
 * Failures in the assembly loaders are logged through Error.AddError instead of thrown.
 * LoadDynamic only refreshes SM from SM.dat.
 */
using System;
using System.IO;
using System.Reflection;

namespace LogicEngine
{
    public static class ProxyDSP
    {
		/// <summary>
		/// Raised by LoadStatic(string) after all InitValues calls and before EventDSP.StartApp;
		/// the parameterless LoadStatic never raises it.
		/// </summary>
		static public System.Action OnLoadStatic;
		static public DAction<IProxyClass> OnCreateObject;
		/// <summary>
		/// Forwards pc to OnCreateObject; with no subscriber the call does nothing.
		/// </summary>
		static public void CreateObject(IProxyClass pc)
		{
			if(OnCreateObject != null)OnCreateObject(pc);
		}
		/// <summary>
		/// Loads Scripts.dll from the application directory only when the file exists; the string
		/// overload does no such check, and there a missing file surfaces only as a logged
		/// exception.
		/// </summary>
		static public void LoadScripts()
		{
			if(File.Exists(Utils.GetCurrAppDir()+"Scripts.dll"))LoadScripts(Utils.GetCurrAppDir()+"Scripts.dll");
		}

        /// <summary>
        /// Returns an instance of the first type in the first .mod file of modPath that has an
        /// interface named IMod and a public Start method. It returns null when the folder has no
        /// .mod file, the file is empty, no type matches, or any exception occurs; the exception is
        /// logged with the path.
        /// </summary>
        static public IMod LoadMod(string  modPath)
        {
            try
            {
                //ищем первый файл мода

                var modFile = "";

	            // The first file Directory.GetFiles returns with the extension wins, and that
	            // method does not promise any order.
	            foreach (var s in Directory.GetFiles(modPath))
	            {
		            // The extension comparison is exact and case-sensitive, so a file ending in
		            // .MOD is skipped.
		            if (Path.GetExtension(s) == ".mod")
		            {
			            modFile = s;
			            break;
		            }
	            }

	            if (modFile != "")
                {
	                var data = File.ReadAllBytes(modFile);

	                if (data.Length > 0)
                    {
                        Assembly asm = Assembly.Load(data);

                        try
                        {
                            // This call is there to log type-load failures with the mod file's
                            // name; the loop below calls GetTypes again, and if that throws too,
                            // the outer catch logs it and null is returned.
                            asm.GetTypes();
                        }
                        catch (ReflectionTypeLoadException e)
                        {
                            Error.AddError("Load Mod Types " + modFile + " "+e.Message+Utils.GetLineNum(e));
                        }

		                foreach (Type sc in asm.GetTypes())
		                {
			                // FullName can be null for some types, and CreateInstance needs a
			                // name. GetInterface matches by the simple name IMod, so the cast
			                // below can still throw if the type implements a different IMod.
			                if ((sc.FullName != null) && (sc.GetInterface("IMod") != null) && (sc.GetMethod("Start") != null))
			                {
				                // CreateInstance needs a public parameterless constructor; without
				                // one it throws and the outer catch returns null.
				                IMod cscript = (IMod) asm.CreateInstance(sc.FullName);

				                if (cscript != null)
				                {
					                return cscript;
				                }
			                }
		                }
	                }
                }
            }
            catch (Exception e)
            {
                Error.AddError("Load Mod "  + modPath + " " + e.Message + Utils.GetLineNum(e));
            }
            return null;
        }

        /// <summary>
        /// Loads an assembly from the bytes of fileName and, for the first type found with a public
        /// InitScripts method, creates one instance and invokes that method. Later types are not
        /// inspected, even when creating the instance returned null. Any exception is logged and
        /// swallowed, including a missing file or an error thrown inside InitScripts, which Invoke
        /// wraps.
        /// </summary>
        static public void LoadScripts(string fileName)
        {
            try
            { 
                //создаем массив байтов из файла
                byte[] data = File.ReadAllBytes(fileName);

                if (data.Length > 0)
                {
                    //создаем сборку из массива байтов и объект класса CScript 
                    Assembly asm = Assembly.Load(data);

                    foreach (Type sc in asm.GetTypes())
                    {
                        if (sc.GetMethod("InitScripts") != null)
                        {
                            object cscript = asm.CreateInstance(sc.FullName);

                            if (cscript != null)
                            {

                                MethodInfo info = sc.GetMethod("InitScripts");
                                if (info != null)
                                {
                                    // Null arguments only suit an InitScripts with no parameters;
                                    // otherwise Invoke throws and the catch logs it.
                                    info.Invoke(cscript, null);
                                }
                                else Error.AddError("Scripts init method not found");
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
	            Error.AddError("Init Scripts error " + e.Message);
            }
        }

		/// <summary>
		/// Reads the data files from the application directory. A file that is absent gets no
		/// Deserialize call, but InitValues still runs on all 18 types in the same order.
		/// Scripts.dll is loaded after initialisation, so scripts run with the values already set,
		/// and EventDSP.StartApp runs last.
		/// </summary>
		static public void LoadStatic()
		{
			if (File.Exists(Utils.GetCurrAppDir() + "Dictionary.dat")) Dictionary.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "Dictionary.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "GameData.dat")) GameData.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "GameData.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "DM.dat")) DM.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "DM.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "CONST.dat")) CONST.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "CONST.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "TAG_KEY.dat")) TAG_KEY.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "TAG_KEY.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "ClientEvents.dat")) ClientEvents.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "ClientEvents.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "LogicEvents.dat")) LogicEvents.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "LogicEvents.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "MapLogic.dat")) MapLogic.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "MapLogic.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "QuestLogic.dat")) QuestLogic.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "QuestLogic.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "MainLogic.dat")) MainLogic.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "MainLogic.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "ItemLogic.dat")) ItemLogic.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "ItemLogic.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "RitualLogic.dat")) RitualLogic.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "RitualLogic.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "ReactionLogic.dat")) ReactionLogic.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "ReactionLogic.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "SubEvents.dat")) SubEvents.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "SubEvents.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "QuestEventLogic.dat")) QuestEventLogic.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "QuestEventLogic.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "SuggestionLogic.dat")) SuggestionLogic.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "SuggestionLogic.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "InitializationLogic.dat")) InitializationLogic.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "InitializationLogic.dat"));
			if (File.Exists(Utils.GetCurrAppDir() + "DecisionLogic.dat")) DecisionLogic.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "DecisionLogic.dat"));

			// Every Deserialize call finishes before the first InitValues, so each file present
			// has been read by the time any type initialises.
			Dictionary.InitValues();
			GameData.InitValues();
			DM.InitValues();
			CONST.InitValues();
			TAG_KEY.InitValues();
			ClientEvents.InitValues();
			LogicEvents.InitValues();
			MapLogic.InitValues();
			QuestLogic.InitValues();
			MainLogic.InitValues();
			ItemLogic.InitValues();
			RitualLogic.InitValues();
			ReactionLogic.InitValues();
			SubEvents.InitValues();
			QuestEventLogic.InitValues();
			SuggestionLogic.InitValues();
			InitializationLogic.InitValues();
			DecisionLogic.InitValues();

			LoadScripts(Utils.GetCurrAppDir() + "Scripts.dll");

			EventDSP.StartApp();

		}
		/// <summary>
		/// Same sequence as LoadStatic() for files under path, joined by plain concatenation, so
		/// path must end with a separator: "data/" gives "data/Dictionary.dat", while "data" gives
		/// "dataDictionary.dat". It loads no Scripts.dll and raises OnLoadStatic instead.
		/// </summary>
		static public void LoadStatic(string path)
		{
			if (File.Exists(path + "Dictionary.dat")) Dictionary.Deserialize(File.ReadAllText(path + "Dictionary.dat"));
			if (File.Exists(path + "GameData.dat")) GameData.Deserialize(File.ReadAllText(path + "GameData.dat"));
			if (File.Exists(path + "DM.dat")) DM.Deserialize(File.ReadAllText(path + "DM.dat"));
			if (File.Exists(path + "CONST.dat")) CONST.Deserialize(File.ReadAllText(path + "CONST.dat"));
			if (File.Exists(path + "TAG_KEY.dat")) TAG_KEY.Deserialize(File.ReadAllText(path + "TAG_KEY.dat"));
			if (File.Exists(path + "ClientEvents.dat")) ClientEvents.Deserialize(File.ReadAllText(path + "ClientEvents.dat"));
			if (File.Exists(path + "LogicEvents.dat")) LogicEvents.Deserialize(File.ReadAllText(path + "LogicEvents.dat"));
			if (File.Exists(path + "MapLogic.dat")) MapLogic.Deserialize(File.ReadAllText(path + "MapLogic.dat"));
			if (File.Exists(path + "QuestLogic.dat")) QuestLogic.Deserialize(File.ReadAllText(path + "QuestLogic.dat"));
			if (File.Exists(path + "MainLogic.dat")) MainLogic.Deserialize(File.ReadAllText(path + "MainLogic.dat"));
			if (File.Exists(path + "ItemLogic.dat")) ItemLogic.Deserialize(File.ReadAllText(path + "ItemLogic.dat"));
			if (File.Exists(path + "RitualLogic.dat")) RitualLogic.Deserialize(File.ReadAllText(path + "RitualLogic.dat"));
			if (File.Exists(path + "ReactionLogic.dat")) ReactionLogic.Deserialize(File.ReadAllText(path + "ReactionLogic.dat"));
			if (File.Exists(path + "SubEvents.dat")) SubEvents.Deserialize(File.ReadAllText(path + "SubEvents.dat"));
			if (File.Exists(path + "QuestEventLogic.dat")) QuestEventLogic.Deserialize(File.ReadAllText(path + "QuestEventLogic.dat"));
			if (File.Exists(path + "SuggestionLogic.dat")) SuggestionLogic.Deserialize(File.ReadAllText(path + "SuggestionLogic.dat"));
			if (File.Exists(path + "InitializationLogic.dat")) InitializationLogic.Deserialize(File.ReadAllText(path + "InitializationLogic.dat"));
			if (File.Exists(path + "DecisionLogic.dat")) DecisionLogic.Deserialize(File.ReadAllText(path + "DecisionLogic.dat"));

			Dictionary.InitValues();
			GameData.InitValues();
			DM.InitValues();
			CONST.InitValues();
			TAG_KEY.InitValues();
			ClientEvents.InitValues();
			LogicEvents.InitValues();
			MapLogic.InitValues();
			QuestLogic.InitValues();
			MainLogic.InitValues();
			ItemLogic.InitValues();
			RitualLogic.InitValues();
			ReactionLogic.InitValues();
			SubEvents.InitValues();
			QuestEventLogic.InitValues();
			SuggestionLogic.InitValues();
			InitializationLogic.InitValues();
			DecisionLogic.InitValues();

			if(OnLoadStatic != null)OnLoadStatic();

			EventDSP.StartApp();

		}

		/// <summary>
		/// Reads SM.dat from the application directory if present, then always calls SM.InitValues;
		/// it starts nothing.
		/// </summary>
		static public void LoadDynamic()
		{
			if (File.Exists(Utils.GetCurrAppDir() + "SM.dat")) SM.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "SM.dat"));

			SM.InitValues();
		}
		/// <summary>
		/// Path overload of LoadDynamic; path is concatenated directly with the file name, as in
		/// LoadStatic(string).
		/// </summary>
		static public void LoadDynamic(string path)
		{
			if (File.Exists(path + "SM.dat")) SM.Deserialize(File.ReadAllText(path + "SM.dat"));

			SM.InitValues();
		}

    }
}
