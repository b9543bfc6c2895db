/*
 * Keeps one shared connection wizard that routes a connected phone to the Android or the iPhone
 * setup handler. It forwards their status updates to a JavaScript-call delegate. Both handlers are
 * created with SetConnectionStatus as their callback, which wraps each status and its data in a
 * JSON string. SetConnectionStatus passes that string with a fixed method name to
 * CallJSMethedHandler. The driver-reinstall and ADB-restart commands are forwarded to the Android
 * handler. CallJSMethedHandler must be set before any status arrives.
 */
namespace NewAndroidConnectionGui
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using IphoneConnectionHandling;
	using Logger;
	using MobileUtil2;
	using Newtonsoft.Json;
	using AndroidDeviceSetup;
	using Localization;

	public class HtmlConnectionWizard : IConnectionWizard
	{
		private AndroidDeviceSetupHandler androidHandler;

		private IphoneConnectionHandler iphoneHandler;

		/// <summary>
		/// Lock object for GetInstance, created in the static constructor before any call can use
		/// it.
		/// </summary>
		private static object syncRoot;

		private static HtmlConnectionWizard instance;

		private Action<string, object> callJSMethedHandler;

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public HtmlConnectionWizard()
		{
			this.androidHandler = new AndroidDeviceSetupHandler(new Action<string, Dictionary<string, string>>(this.SetConnectionStatus));
			this.iphoneHandler = new IphoneConnectionHandler(new Action<string, Dictionary<string, string>>(this.SetConnectionStatus));
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public static IConnectionWizard GetInstance()
		{
			// The outer check skips the lock once the instance exists. The inner check under the
			// lock stops two threads that both saw null from each building an instance.
			if (HtmlConnectionWizard.instance == null)
			{
				object obj = HtmlConnectionWizard.syncRoot;
				Monitor.Enter(obj);
				try
				{
					if (HtmlConnectionWizard.instance == null)
					{
						HtmlConnectionWizard.instance = new HtmlConnectionWizard();
					}
				}
				finally
				{
					Monitor.Exit(obj);
				}
			}
			return HtmlConnectionWizard.instance;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void StartConnectionWizard(IMobile mobile)
		{
			try
			{
				Mobile mobile2 = mobile as Mobile;
				// A null mobile, or a type that is neither Android nor iPhone, matches no branch,
				// so nothing is attached.
				if (mobile2 is AndroidMobile)
				{
					this.androidHandler.AttachConnector(mobile2.Connector);
				}
				else if (mobile is IphoneMobile)
				{
					this.iphoneHandler.AttachConnector(mobile2.Connector);
				}
			}
			catch (Exception ex)
			{
				// Failures are logged with the full exception text instead of being thrown to the
				// caller.
				Logger.GetLogger(this).Error(StringTable.POehhQYYk(3368) + ex.ToString());
			}
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void SetConnectionStatus(string status, Dictionary<string, string> dataInfo)
		{
			string obj = this.BuildJsPayload(status, dataInfo);
			// If CallJSMethedHandler is unset, this throws NullReferenceException back to the
			// handler that reported the status.
			this.CallJSMethedHandler(StringTable.POehhQYYk(3390), obj);
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private string BuildJsPayload(string status, object data)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add(StringTable.POehhQYYk(3482), status);
			dictionary.Add(StringTable.POehhQYYk(3498), data);
			// The result is a one-element JSON array. Its object holds one fixed string entry and
			// one nested object with the status and the data. Json.NET writes a dictionary as a
			// JSON object, so a data dictionary with two pairs becomes an inner object with two
			// properties.
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
			dictionary2.Add(StringTable.POehhQYYk(3510), StringTable.POehhQYYk(3528));
			dictionary2.Add(StringTable.POehhQYYk(3540), dictionary);
			list.Add(dictionary2);
			return JsonConvert.SerializeObject(list);
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void NotifyUserSureUsbDebugOpen()
		{
			this.androidHandler.ConfirmUsbDebugOpen();
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void ReInstallUsbDriver()
		{
			this.androidHandler.ReinstallUsbDriver();
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void ReInstallAdbDriver()
		{
			this.androidHandler.ReinstallAdbDriver();
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void ReStartAdbServer()
		{
			this.androidHandler.RestartAdbServer();
		}

		/// <summary>
		/// Delegate that receives a JavaScript method name and the JSON payload built by
		/// BuildJsPayload.
		/// </summary>
		public Action<string, object> CallJSMethedHandler
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get
			{
				return this.callJSMethedHandler;
			}
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				this.callJSMethedHandler = value;
			}
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		static HtmlConnectionWizard()
		{
			HtmlConnectionWizard.syncRoot = new object();
			HtmlConnectionWizard.instance = null;
		}
	}
}
