/*
 * Switches machine-wide driver-install settings under HKEY_LOCAL_MACHINE on or off, chosen by the
 * first command-line argument. Main builds a DriverSearching and an MtpPolicy. The argument "1"
 * calls Disabled on each, any other argument calls Enable, and no argument does nothing. The MTP
 * settings are changed only when the OS major version is 6 or above. Each method opens its
 * registry key, writes or deletes values, and catches any exception and prints a message instead
 * of throwing, so a failure in the first policy still lets the second run.
 */
using System;
using Microsoft.Win32;

namespace DriverPolicy
{
  ///<summary>
  /// 组策略修改类
  ///<summary>
  public abstract class Policy
  {
    /// <summary>
    /// Shared restriction key used by MtpPolicy for both the deny flags and the list subkey.
    /// </summary>
    protected string mPolicyRegPath = @"SOFTWARE\Policies\Microsoft\Windows\DeviceInstall\Restrictions";
    protected const string DENYDEVICECLASSESRETROACTIVE = "DenyDeviceClassesRetroactive";
    public abstract void Disabled();
    public abstract void Enable();
  }

  ///<summary>
  /// 驱动搜索策略设置
  ///<summary>
  public class DriverSearching : Policy
  {
    private const string DRIVERSEARCHING = @"SOFTWARE\Microsoft\Windows\CurrentVersion\DriverSearching"; //驱动搜索在LOCAL_MACHINE下中的注册表位置。
    private const string SEARCHORDERCONFIG = @"SearchOrderConfig"; //驱动搜索优先级键名。
    private const string CURRENTVERSION = @"SOFTWARE\Microsoft\Windows\CurrentVersion"; //驱动搜索的路径
    private const string DEVICEPATH = @"DevicePath"; //驱动路径键名。

    ///<summary>
    /// 设置驱动搜索策略
    /// 尽在安装USB设备驱动程序时，先到本地”\windows\inf“目录下搜索，如果安装失败或者有新的资料时，再转向其它的目录搜索或windows更新网站搜索。
    ///</summary>
    public override void Disabled()
    {
      try
      {
        // CreateSubKey opens the key or creates it when absent; without write access to HKLM it
        // throws, and the catch below takes over.
        using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(CURRENTVERSION, RegistryKeyPermissionCheck.ReadWriteSubTree))
        {
          // Passing false means a missing DevicePath raises no exception, so repeated runs behave
          // the same.
          key.DeleteValue(DEVICEPATH, false);
        }
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(DRIVERSEARCHING, RegistryKeyPermissionCheck.ReadWriteSubTree))
        {
          // With DWord kind the string "0" is stored as the number 0.
          key.SetValue(SEARCHORDERCONFIG, "0", RegistryValueKind.DWord);
        }
      }
      catch(Exception ex)
      {
        Console.WriteLine("更新驱动搜索",ex);
      }
    }

    ///<summary>
    /// 启用驱动搜索策略
    /// 设置USB驱动搜索路径为"windowsDir+\INF"
    ///<summary>
    public override void Enable()
    {
      try
      {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(CURRENTVERSION, RegistryKeyPermissionCheck.ReadWriteSubTree))
        {
          // ExpandString keeps %SystemRoot% unexpanded in the registry, so it is expanded when the
          // value is read.
          key.SetValue(DEVICEPATH, "%SystemRoot%\\inf", RegistryValueKind.ExpandString);
        }
      }
      catch(Exception ex)
      {
        Console.WriteLine("更新驱动搜索",ex);
      }
    }
  }
  ///<summary>
  /// MTP设备驱动安装控制(禁用或启用win7及后续操作系统中影响MTP驱动安装的组策略）
  ///<summary>
  public class MtpPolicy : Policy
  {
    private const string DENYDEVICECLASSES = "DenyDeviceClasses";//禁用驱动安装组策略根键名
    private string mMtpClass = "{eec5ad98-8080-425f-922a-dabf3de3f69a}";//USB MTP设备唯一标识ID

    ///<summary>
    /// 禁用MTP设备驱动安装
    ///<summary>
    public override void Disabled()
    {
      try
      {
        using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(mPolicyRegPath, RegistryKeyPermissionCheck.ReadWriteSubTree))
        {
          // The class-deny flag is set to 1 and the retroactive flag to 0, then the GUID is added
          // to the DenyDeviceClasses list subkey.
          key.SetValue(DENYDEVICECLASSESRETROACTIVE, 0, RegistryValueKind.DWord);
          key.SetValue(DENYDEVICECLASSES, 1, RegistryValueKind.DWord);
          using (RegistryKey subKey = key.CreateSubKey(DENYDEVICECLASSES, RegistryKeyPermissionCheck.ReadWriteSubTree))
          {
            string[] names = subKey.GetValueNames();
            for (int i = 0; i < names.Length; i++)
            {
              // Each listed value is compared case-insensitively with the GUID, and a match
              // returns early so the GUID is never added twice.
              string name = subKey.GetValue(names[i]).ToString();
              if (string.Compare(name, mMtpClass, true) == 0)
              {
                return;
              }
            }

            // The new entry is named count plus one; with entries "1" and "2" present, the GUID is
            // stored as "3".
            string valueName = (subKey.ValueCount + 1).ToString();
            subKey.SetValue(valueName, mMtpClass);
          }
        }
      }
      catch(Exception ex)
      {
        Console.WriteLine("禁用MTP设备驱动安装",ex);
      }
    }

    ///<summary>
    /// 启用MTP设备驱动安装
    ///<summary>
    public override void Enable()
    {
      try
      {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(mPolicyRegPath, RegistryKeyPermissionCheck.ReadWriteSubTree))
        {
          key.DeleteValue(DENYDEVICECLASSESRETROACTIVE, false);
          key.DeleteValue(DENYDEVICECLASSES, false);
          // This removes the whole list subkey, including any class entries other than the MTP
          // GUID; false means nothing is thrown when it is already gone.
          key.DeleteSubKey(DENYDEVICECLASSES, false);
        }
      }
      catch(Exception ex)
      {
        Console.WriteLine("启用MTP设备驱动安装",ex);
      }
    }
  }
  class Program
  {
    // 修改驱动策略
    // arg: 1 禁用驱动安装策略
    //      非1：启用驱动安装策略
    static void Main(string[] args)
    {
      // With no argument neither policy is touched.
      if (args.Length > 0)
      {
        DriverSearching driverSearchSwitch = new DriverSearching();
        MtpPolicy mptDriverInstallSwitch = new MtpPolicy();
        if (args[0] == "1")
        {
          driverSearchSwitch.Disabled();
          // The MTP step is skipped when the major version is below 6.
          if (System.Environment.OSVersion.Version.Major >= 6)
          {
            mptDriverInstallSwitch.Disabled();
          }
        }
        else
        {
          driverSearchSwitch.Enable();
          if (System.Environment.OSVersion.Version.Major >= 6)
          {
            mptDriverInstallSwitch.Enable();
          }
        }
      }
    }
  }
}
