using DynaimicInterface.SilentUtils;
using DynaimicInterface.SolidTaskUtils;
using InstallerManagerUtils;
using MobileManagerUtil;
using NewAndroidConnection;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DynaimicInterface {
    /// <summary>
    /// Loads service singletons from plugin assemblies on first access and caches them for the
    /// process lifetime; all creation paths share one lock.
    /// </summary>
    public class DynamicFactory {
        static Dictionary<string, Assembly> m_AssemblyMap;
        static object m_LockObj;
        static IKingRoot m_KingRootObj;
        static IMobileManager m_MobileManagerObj;
        static IAndroidMobileManager m_AndroidMobileManagerObj;
        static IIphoneManager m_IphoneManagerObj;
        static IInstallerManager m_InstallerManager;
        static ISilentManager m_SilentManager;
        static IInstallChecker m_InstallChecker;
        static ITaskManager m_TaskManager;

        /// <summary>
        /// Fields left out here default to null, so every service starts unloaded.
        /// </summary>
        static DynamicFactory() {
            m_AssemblyMap = new Dictionary<string, Assembly>();
            m_LockObj = new object();
            m_KingRootObj = null;
            m_MobileManagerObj = null;
            m_AndroidMobileManagerObj = null;
        }

        public static IKingRoot KingRootObj {
            get {
                // Double-checked: the unlocked test skips the lock once loaded; the second test
                // inside stops two threads that both saw null from each creating an instance.
                if (null == m_KingRootObj) {
                    lock (m_LockObj) {
                        if (null == m_KingRootObj) {
                            // If the type is missing, GetType returns null and GenerateFunc
                            // throws; if no matching method exists the null delegate throws here,
                            // and the field stays null so the next access retries.
                            m_KingRootObj = GenerateFunc<IKingRoot>(LoadAssembly(DllName.NewAndroidConnection_dll).GetType(TypeName.NewAndroidConnection_KingRoot), MethodName.GetInstance)();
                        }
                    }
                }
                return m_KingRootObj;
            }
        }

        public static IMobileManager MobileManagerObj {
            get {
                if (null == m_MobileManagerObj) {
                    lock (m_LockObj) {
                        if (null == m_MobileManagerObj) {
                            m_MobileManagerObj = GenerateFunc<IMobileManager>(LoadAssembly(DllName.MobileUtil_dll).GetType(TypeName.MobileManagerUtil_MobileManager), MethodName.GetInstance)();
                        }
                    }
                }
                return m_MobileManagerObj;
            }
        }

        public static IAndroidMobileManager AndroidMobileManagerObj {
            get {
                if (null == m_AndroidMobileManagerObj) {
                    lock (m_LockObj) {
                        if (null == m_AndroidMobileManagerObj) {
                            m_AndroidMobileManagerObj = GenerateFunc<IAndroidMobileManager>(LoadAssembly(DllName.MobileUtil_dll).GetType(TypeName.MobileManagerUtil_AndroidMobileManager), MethodName.GetInstance)();
                        }
                    }
                }
                return m_AndroidMobileManagerObj;
            }
        }

        public static IIphoneManager IphoneManagerObj {
            get {
                if (null == m_IphoneManagerObj) {
                    lock (m_LockObj) {
                        if (null == m_IphoneManagerObj) {
                            m_IphoneManagerObj = GenerateFunc<IIphoneManager>(LoadAssembly(DllName.MobileUtil_dll).GetType(TypeName.MobileManagerUtil_IphoneManager), MethodName.GetInstance)();
                        }
                    }
                }
                return m_IphoneManagerObj;
            }
        }

        public static IInstallerManager InstallerManager {
            get {
                if (null == m_InstallerManager) {
                    lock (m_LockObj) {
                        if (null == m_InstallerManager) {
                            m_InstallerManager = GenerateFunc<IInstallerManager>(LoadAssembly(DllName.InstallerManager_dll).GetType(TypeName.InstallerManagerUtils_IInstallerManager), MethodName.GetInstance)();
                        }
                    }
                }
                return m_InstallerManager;
            }
        }

        public static ISilentManager SilentManager {
            get {
                if (null == m_SilentManager) {
                    lock (m_LockObj) {
                        if (null == m_SilentManager) {
                            m_SilentManager = GenerateFunc<ISilentManager>(LoadAssembly(DllName.DynaimicInterface_dll).GetType(TypeName.DynaimicInterface_SilentManager), MethodName.GetInstance)();
                        }
                    }
                }
                return m_SilentManager;
            }
        }

        public static IInstallChecker InstallChecker {
            get {
                if (null == m_InstallChecker) {
                    lock (m_LockObj) {
                        if (null == m_InstallChecker) {
                            m_InstallChecker = GenerateFunc<IInstallChecker>(LoadAssembly(DllName.InstallerManager_dll).GetType(TypeName.InstallerManagerUtils_InstallChecker), MethodName.GetInstance)();
                        }
                    }
                }
                return m_InstallChecker;
            }
        }

        /// <summary>
        /// A method rather than a property, but it follows the same load-once rule as the
        /// properties.
        /// </summary>
        public static ITaskManager TaskManager() {
            if (null == m_TaskManager) {
                lock (m_LockObj) {
                    if (null == m_TaskManager) {
                        m_TaskManager = GenerateFunc<ITaskManager>(LoadAssembly(DllName.TaskUtils_dll).GetType(TypeName.SolidTaskUtils_TaskManager), MethodName.CreateTaskManager)();
                    }
                }
            }
            return m_TaskManager;
        }

        /// <summary>
        /// Not cached: each call creates a new push manager, so callers own the result.
        /// </summary>
        public static IPushManager CreatePushManager(Func<bool> isCanPushCallback = null) {
            IPushManager vReturn = null;
            // Held because LoadAssembly writes to the shared assembly map, which is not
            // thread-safe.
            lock (m_LockObj) {
                foreach (MethodInfo _MInfo in LoadAssembly(DllName.InstallerManager_dll).GetType(TypeName.InstallerManagerUtils_InstallerManagerUtil).GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod)) {
                    // Only a one-parameter overload is bound; the delegate cast throws if its
                    // signature is not Func<bool> to IPushManager. Returns null when no method
                    // matches.
                    if (_MInfo.GetParameters().Length == 1 &&
                    _MInfo.Name.Equals(MethodName.CreatePushManager, StringComparison.CurrentCultureIgnoreCase)) {
                        vReturn = ((Func<Func<bool>, IPushManager>)Delegate.CreateDelegate(typeof(Func<Func<bool>, IPushManager>), null, _MInfo))(isCanPushCallback);
                        break;
                    }
                }
            }
            return vReturn;
        }

        /// <summary>
        /// Binds the first public static parameterless method whose name matches ignoring case;
        /// returns null if none does.
        /// </summary>
        static Func<T> GenerateFunc<T>(Type type, string methodName) {
            Func<T> vReturn = null;
            foreach (MethodInfo _MInfo in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod)) {
                if (_MInfo.GetParameters().Length == 0 &&
                    _MInfo.Name.Equals(methodName, StringComparison.CurrentCultureIgnoreCase)) {
                    vReturn = ((Func<T>)Delegate.CreateDelegate(typeof(Func<T>), null, _MInfo));
                    break;
                }
            }
            return vReturn;
        }

        /// <summary>
        /// Callers must hold m_LockObj, since the dictionary is read and written without its own
        /// locking. Keys are the path strings exactly, so two spellings of one file load it twice.
        /// </summary>
        static Assembly LoadAssembly(string path) {
            Assembly vReturn;
            m_AssemblyMap.TryGetValue(path, out vReturn);
            if (null == vReturn) {
                // LoadFrom resolves a relative path against the current directory and throws if
                // the file is absent, leaving the map unchanged.
                vReturn = Assembly.LoadFrom(path);
                m_AssemblyMap.Add(path, vReturn);
            }
            return vReturn;
        }
    }
}
